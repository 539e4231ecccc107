// Stand-in for Unity's Object (headless): base of GameObjects and components, with Destroy, Instantiate and FindObjectsOfType.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get { return null; } set { } }

		public override string ToString()
		{
			// Gives the name alone, where Unity also appends the type name in parentheses.
			return name;
		}

		/// <summary>
		/// Immediate: a GameObject is deactivated, sent OnDestroy and removed with its children; a
		/// component is removed from its GameObject.
		/// </summary>
		public static void Destroy(Object obj)
		{
			// The object goes at once, where Unity defers destruction until after the current
			// Update loop; a Transform is skipped silently, where Unity logs an error.
			if (obj is GameObject go)
				go.DestroyObject();
			else if (obj is Component c && !(c is Transform))
				c.DestroyComponent();
		}

		/// <summary>
		/// Empty here, where Unity marks the object to survive a scene load.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			// Only components are searched, so FindObjectsOfType<GameObject>() gives an empty
			// array here, where Unity returns the active GameObjects.
			foreach (Component c in Engine.components)
				if (c is T t && c.gameObject.activeInHierarchy)
					found.Add(t);
			return found.ToArray();
		}

		public static GameObject Instantiate(GameObject original)
		{
			return Instantiate<GameObject>(original);
		}

		/// <summary>
		/// Copies the GameObject tree and its components' serialized fields; references into the
		/// copied tree point to the copy. The copy is inactive while it is built.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c)
					CopyFields(c, (Component)pair.Value, map);
			copy.transform.localPosition = source.transform.position;
			copy.transform.localEulerAngles = source.transform.eulerAngles;
			copy.SetActive(source.activeSelf);
			return (T)map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.active = parent != null && source.activeSelf;
			copy.transform.parent = parent;
			copy.tag = source.tag;
			map[source] = copy;
			foreach (Component c in source.components)
				map[c] = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children)
				Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType) {
				bool engineType = t.Assembly == typeof(Object).Assembly && (t.Namespace == "UnityEngine" || t.Namespace == "UnityEngine.UI");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)
						continue;
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField)))
						continue;
					// Apart from remapping and array cloning, references are copied as they stand,
					// so a List or a serializable class instance is shared with the original,
					// whereas Unity serializes and deep-copies such fields.
					f.SetValue(copy, Remap(f.GetValue(source), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped))
				return mapped;
			if (value is Array array) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					if (copy.GetValue(i) is Object e && map.TryGetValue(e, out mapped))
						copy.SetValue(mapped, i);
				return copy;
			}
			return value;
		}
	}
}
