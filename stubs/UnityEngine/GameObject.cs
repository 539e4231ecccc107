// Stand-in for Unity's GameObject (headless, no rendering): components, tag, activation and the lifecycle messages it triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		public string tag = "Untagged";

		string objectName;
		Transform tr;
		internal bool active = true;
		internal bool destroyed;
		internal List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			objectName = name;
			tr = new Transform();
			Attach(tr);
			Engine.objects.Add(this);
		}

		public override string name { get { return objectName; } set { objectName = value; } }

		public Transform transform { get { return tr; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
		}

		public bool CompareTag(string tag)
		{
			// Any string is compared here, while Unity throws for a tag that is not defined.
			return this.tag == tag;
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				ActiveChanged();
		}

		internal void ActiveChanged()
		{
			if (activeInHierarchy)
				Activate();
			else
				Deactivate();
		}

		/// <summary>
		/// Awake (once) and OnEnable per component in order, then the active children.
		/// </summary>
		void Activate()
		{
			foreach (Component c in components.ToArray()) {
				if (!activeInHierarchy)
					return;
				if (c is MonoBehaviour mb)
					mb.Activate();
			}
			foreach (Transform child in tr.children.ToArray())
				if (child.gameObject.activeInHierarchy)
					child.gameObject.Activate();
		}

		void Deactivate()
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb)
					mb.Deactivate();
			foreach (Transform child in tr.children.ToArray())
				if (child.gameObject.active)
					child.gameObject.Deactivate();
		}

		internal void DestroyObject()
		{
			if (destroyed)
				return;
			SetActive(false);
			foreach (Transform child in tr.children.ToArray())
				child.gameObject.DestroyObject();
			foreach (Component c in components.ToArray())
				c.DestroyComponent();
			destroyed = true;
			tr.parent = null;
			Engine.objects.Remove(this);
		}

		void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			Engine.components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is MonoBehaviour mb && activeInHierarchy)
				mb.Activate();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T t)
					found.Add(t);
			return found.ToArray();
		}

		public void SendMessage(string methodName, object value)
		{
			// A message that no component receives passes silently here, while Unity logs an error
			// for it.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb)
					Engine.Call(mb, methodName, value);
		}
	}
}
