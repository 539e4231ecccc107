// Stand-in for Unity's player loop (not a Unity API): steps frames headless and resets the scene between runs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const int FrameRate = 60;

		/// <summary>
		/// Raised at the end of Unload so other stand-ins can clear their own state.
		/// </summary>
		public static event Action Unloaded;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static bool endOfFrame;

		static double fixedTimeAccumulated;
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly object[] noArgs = new object[0];

		public static void Run(float seconds)
		{
			// Time moves in whole frames of exactly 1/60 s, so Run(0.51f) steps 31 frames (30.6
			// rounded), whereas Unity's frame time varies from frame to frame.
			Step((int)Math.Round(seconds * FrameRate));
		}

		/// <summary>
		/// Each frame: Starts, fixed steps (FixedUpdate, physics), Update, coroutines, Invokes,
		/// LateUpdate, end-of-frame coroutines.
		/// </summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) {
				double dt = 1.0 / FrameRate;
				Time.frameCount++;
				Time.unscaledTimeValue += dt;
				Time.unscaledFrameDelta = (float)dt;
				Time.frameDelta = (float)(dt * Time.timeScale);
				Time.timeValue += dt * Time.timeScale;
				fixedTimeAccumulated += dt * Time.timeScale;

				RunPendingStarts();
				while (fixedTimeAccumulated >= Time.fixedDeltaTime - 1e-7) {
					fixedTimeAccumulated -= Time.fixedDeltaTime;
					RunPendingStarts();
					Time.inFixedStep = true;
					CallAll("FixedUpdate");
					Physics2D.Simulate();
					Time.inFixedStep = false;
				}
				CallAll("Update");
				ResumeCoroutines(false);
				foreach (Invocation inv in invokes.ToArray()) {
					if (inv.cancelled)
						continue;
					if (inv.owner.destroyed)
						inv.Cancel();
					else if (Time.time >= inv.time) {
						inv.Cancel();
						Call(inv.owner, inv.methodName);
					}
				}
				CallAll("LateUpdate");
				ResumeCoroutines(true);
			}
		}

		/// <summary>
		/// Destroys every GameObject, resets the engine's static state and the scripts' static
		/// fields, then raises Unloaded.
		/// </summary>
		public static void Unload()
		{
			Time.inFixedStep = false;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					go.DestroyObject();
			objects.Clear();
			components.Clear();
			pendingStart.Clear();
			coroutines.Clear();
			invokes.Clear();
			Physics2D.Reset();
			fixedTimeAccumulated = 0;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Social.Reset();
			Application.platform = RuntimePlatform.Android;
			Screen.SetResolution(720, 1280, true);
			ResetScriptStatics();
			if (Unloaded != null)
				Unloaded();
		}

		/// <summary>
		/// Only writable static fields declared on non-generic MonoBehaviour subclasses, in
		/// assemblies that reference this one, are touched; they become null or default (a static
		/// int becomes 0, a static event loses its subscribers), while readonly and const fields
		/// keep their values. Loading a scene in Unity resets none of them and keeps PlayerPrefs.
		/// </summary>
		static void ResetScriptStatics()
		{
			Assembly stubs = typeof(Engine).Assembly;
			string stubsName = stubs.GetName().Name;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies()) {
				if (asm == stubs || asm.IsDynamic || !References(asm, stubsName))
					continue;
				foreach (Type type in asm.GetTypes()) {
					if (!type.IsSubclassOf(typeof(MonoBehaviour)) || type.ContainsGenericParameters)
						continue;
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly)
							f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
			}
		}

		static bool References(Assembly asm, string name)
		{
			foreach (AssemblyName reference in asm.GetReferencedAssemblies())
				if (reference.Name == name)
					return true;
			return false;
		}

		static void RunPendingStarts()
		{
			bool any = true;
			while (any) {
				any = false;
				foreach (MonoBehaviour mb in pendingStart.ToArray()) {
					if (mb.destroyed) {
						pendingStart.Remove(mb);
					} else if (!mb.started && mb.isActiveAndEnabled) {
						mb.started = true;
						pendingStart.Remove(mb);
						any = true;
						if (Call(mb, "Start") is System.Collections.IEnumerator routine)
							mb.StartCoroutine(routine);
					}
				}
			}
		}

		static void CallAll(string methodName)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && mb.started && mb.isActiveAndEnabled)
					Call(mb, methodName);
		}

		static void ResumeCoroutines(bool endPhase)
		{
			endOfFrame = endPhase;
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.Ready(endPhase))
					co.Resume();
			endOfFrame = false;
		}

		/// <summary>
		/// The method of that name and parameter count on the script's type or its bases, private
		/// included; null if none. Cached per type.
		/// </summary>
		static MethodInfo Find(Type type, string name, int parameters)
		{
			if (methods.TryGetValue((type, name, parameters), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters) {
						found = m;
						break;
					}
			methods[(type, name, parameters)] = found;
			return found;
		}

		internal static object Call(MonoBehaviour target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, 0);
			// An exception from a script's message leaves Step at once and skips the rest of that
			// frame, whereas Unity logs it and goes on with the other scripts.
			return m == null ? null : m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, noArgs, null);
		}

		internal static object Call(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name, 1);
			return m == null ? null : m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, new object[] { value }, null);
		}
	}
}
