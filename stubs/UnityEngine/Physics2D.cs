// Stand-in for Unity's 2D physics (headless): Rigidbody2D moves by its velocity, circle colliders report trigger enters.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		Vector2 velocityValue;

		public Vector2 velocity { get { return velocityValue; } set { velocityValue = value; } }

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		/// <summary>Degrees, through the transform's eulerAngles.z.</summary>
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
		}
	}

	public class Collider2D : Behaviour
	{
		static int lastId;

		public bool isTrigger;
		internal readonly int id = ++lastId;

		internal virtual float Radius { get { return 0f; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		/// <summary>
		/// The radius is used as set, with no scale or offset, both of which Unity applies.
		/// </summary>
		internal override float Radius { get { return radius; } }
	}

	/// <summary>
	/// The fixed step: moves bodies, then sends OnTriggerEnter2D for pairs that began to overlap.
	/// </summary>
	internal static class Physics2D
	{
		static HashSet<long> touching = new HashSet<long>();

		internal static void Reset()
		{
			touching.Clear();
		}

		internal static void Simulate()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (Component c in Engine.components) {
				if (c is Rigidbody2D rb && rb.gameObject.activeInHierarchy) {
					Vector3 p = rb.transform.position;
					// Only the velocity moves a body, with no gravity, drag or collision response,
					// where Unity pulls a dynamic body down at gravityScale 1 by default.
					rb.transform.position = new Vector3(p.x + rb.velocity.x * dt, p.y + rb.velocity.y * dt, p.z);
				} else if (c is Collider2D col && col.enabled && col.gameObject.activeInHierarchy) {
					colliders.Add(col);
				}
			}

			int n = colliders.Count;
			Vector3[] centres = new Vector3[n];
			bool[] bodies = new bool[n];
			for (int i = 0; i < n; i++) {
				centres[i] = colliders[i].transform.position;
				bodies[i] = colliders[i].GetComponent<Rigidbody2D>() != null;
			}

			HashSet<long> now = new HashSet<long>();
			List<Collider2D> enters = new List<Collider2D>();
			for (int i = 0; i < n; i++) {
				for (int j = i + 1; j < n; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					// isTrigger is never read, so every overlapping pair that has a body gets
					// OnTriggerEnter2D, and no Stay, Exit or collision messages are sent; Unity
					// sends trigger messages only when one of the colliders is a trigger.
					if (a.gameObject == b.gameObject || !(bodies[i] || bodies[j]))
						continue;
					float dx = centres[i].x - centres[j].x, dy = centres[i].y - centres[j].y, r = a.Radius + b.Radius;
					if (dx * dx + dy * dy >= r * r)
						continue;
					long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
					now.Add(key);
					if (!touching.Contains(key)) {
						enters.Add(a);
						enters.Add(b);
					}
				}
			}
			touching = now;

			for (int i = 0; i < enters.Count; i += 2) {
				SendEnter(enters[i], enters[i + 1]);
				SendEnter(enters[i + 1], enters[i]);
			}
		}

		static void SendEnter(Collider2D self, Collider2D other)
		{
			// A receiver whose collider a script turned off in this step hears no more enters.
			if (!self.enabled || !self.gameObject.activeInHierarchy)
				return;
			foreach (MonoBehaviour mb in self.GetComponents<MonoBehaviour>())
				Engine.Call(mb, "OnTriggerEnter2D", other);
		}
	}
}
