// Stand-in for Unity's Time, Input, Screen, Application, Debug and PlayerPrefs (headless, in memory; Engine advances time).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeValue;
		internal static double unscaledTimeValue;
		internal static float frameDelta;
		internal static float unscaledFrameDelta;
		internal static bool inFixedStep;

		public static float time { get { return (float)timeValue; } }

		/// <summary>
		/// Scaled by timeScale; fixedDeltaTime during FixedUpdate and physics.
		/// </summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }

		public static float unscaledTime { get { return (float)unscaledTimeValue; } }

		public static float unscaledDeltaTime { get { return unscaledFrameDelta; } }

		/// <summary>
		/// Fixed at 0.02 with no setter, where Unity has the same default but lets it be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }

		public static float timeScale { get; set; } = 1f;

		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			timeValue = 0;
			unscaledTimeValue = 0;
			frameDelta = 0;
			unscaledFrameDelta = 0;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Input
	{
		static bool held;
		static Vector3 position;
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get { return position; } }

		public static bool GetMouseButton(int button)
		{
			// Buttons other than 0 always read as up here.
			return button == 0 && held;
		}

		public static float GetAxis(string axisName)
		{
			float value;
			// An unknown axis gives 0 here, where Unity throws an ArgumentException for an axis
			// that is not set up.
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		/// <summary>
		/// Not Unity: sets button 0 and the pointer, as the device would report them.
		/// </summary>
		public static void SetMouse(bool held, Vector3 position)
		{
			Input.held = held;
			Input.position = position;
		}

		/// <summary>
		/// Not Unity: sets an axis value, as a gamepad would report it.
		/// </summary>
		public static void SetAxis(string axis, float value)
		{
			axes[axis] = value;
		}

		internal static void Reset()
		{
			held = false;
			position = Vector3.zero;
			axes.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 720;

		public static int height { get; private set; } = 1280;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The size changes at once and fullscreen is ignored, where Unity applies a resolution
			// switch when the current frame ends.
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor
	}

	public static class Application
	{
		/// <summary>
		/// Settable here and Android by default, where Unity's is read-only.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }


		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }

		public static void DeleteAll() { values.Clear(); }
		/// <summary>
		/// Nothing is written and values live in memory only, where Unity stores them on disk.
		/// </summary>
		public static void Save() { }
	}
}
