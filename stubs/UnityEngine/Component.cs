// Stand-in for Unity's Component, Behaviour and Transform (headless): plain positions and angles, no rotation or scale of children.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool destroyed;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public override string name { get { return go.name; } set { go.name = value; } }

		public string tag { get { return go.tag; } set { go.tag = value; } }

		public bool CompareTag(string tag)
		{
			return go.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return go.GetComponents<T>();
		}

		internal void DestroyComponent()
		{
			if (destroyed)
				return;
			if (this is MonoBehaviour mb) {
				mb.Deactivate();
				if (mb.awoken)
					Engine.Call(mb, "OnDestroy");
			}
			destroyed = true;
			go.components.Remove(this);
			Engine.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		/// <summary>
		/// On an active object, changing it sends OnEnable or OnDisable.
		/// </summary>
		public bool enabled
		{
			get { return isEnabled; }
			set {
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (this is MonoBehaviour mb)
					mb.EnabledChanged();
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && !destroyed && go.activeInHierarchy; } }
	}

	public class Transform : Component
	{
		Vector3 localPos;
		Vector3 localEuler;
		Vector3 scale = Vector3.one;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.position + localPos; }
			set { localPos = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = value; } }

		public Vector3 eulerAngles
		{
			// Parent and child angles are added per axis, which matches Unity only for rotations
			// about a single axis, such as z alone.
			get { return parentTransform == null ? localEuler : parentTransform.eulerAngles + localEuler; }
			set { localEuler = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		public Vector3 localScale { get { return scale; } set { scale = value; } }

		/// <summary>
		/// Keeps localPosition; moving under an inactive parent (or out of one) sends the activation
		/// messages.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			// Unity's parent setter keeps the world position instead, so an object parented here
			// moves in world space whenever the new parent is away from the origin.
			set {
				bool was = go.activeInHierarchy;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				if (was != go.activeInHierarchy)
					go.ActiveChanged();
			}
		}
	}
}
