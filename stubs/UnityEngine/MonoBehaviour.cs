// Stand-in for Unity's MonoBehaviour (headless): lifecycle state, coroutines and Invoke, run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool enableSent;
		[NonSerialized] internal bool started;

		internal void Activate()
		{
			if (destroyed)
				return;
			if (!awoken) {
				awoken = true;
				Engine.pendingStart.Add(this);
				Engine.Call(this, "Awake");
			}
			if (enabled && !enableSent && go.activeInHierarchy) {
				enableSent = true;
				Engine.Call(this, "OnEnable");
			}
		}

		internal void Deactivate()
		{
			if (enableSent) {
				enableSent = false;
				Engine.Call(this, "OnDisable");
			}
			StopAllCoroutines();
		}

		internal void EnabledChanged()
		{
			if (enabled && awoken && !enableSent && go.activeInHierarchy) {
				enableSent = true;
				Engine.Call(this, "OnEnable");
			} else if (!enabled && enableSent) {
				enableSent = false;
				Engine.Call(this, "OnDisable");
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Begin(routine, null);
		}

		/// <summary>
		/// Calls the IEnumerator method of that name; StopCoroutine(methodName) can stop it.
		/// </summary>
		public Coroutine StartCoroutine(string methodName)
		{
			if (!go.activeInHierarchy)
				return Begin(null, methodName);
			return Begin((IEnumerator)Engine.Call(this, methodName), methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (!go.activeInHierarchy) {
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = this;
			co.methodName = methodName;
			co.stack.Push(routine);
			Engine.coroutines.Add(co);
			co.Resume();
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Engine.coroutines.ToArray())
				if (co.owner == this && co.methodName == methodName)
					co.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.coroutines.ToArray())
				if (co.owner == this)
					co.Stop();
		}

		/// <summary>
		/// Calls the method once Time.time reaches now + time (scaled), even on an inactive object.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			Invocation inv = new Invocation();
			inv.owner = this;
			inv.methodName = methodName;
			inv.time = Time.time + time;
			Engine.invokes.Add(inv);
		}

		public void CancelInvoke()
		{
			foreach (Invocation inv in Engine.invokes.ToArray())
				if (inv.owner == this)
					inv.Cancel();
		}

		public void CancelInvoke(string methodName)
		{
			foreach (Invocation inv in Engine.invokes.ToArray())
				if (inv.owner == this && inv.methodName == methodName)
					inv.Cancel();
		}

	}

	class Invocation
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal float time;
		internal bool cancelled;

		internal void Cancel()
		{
			cancelled = true;
			Engine.invokes.Remove(this);
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// A running routine: a stack of nested IEnumerators and what the top one waits for.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object wait;
		int yieldFrame;
		bool yieldedAtEnd;
		float until;

		/// <summary>
		/// Whether it may resume in this phase: after Update (endPhase false) or at the end of the
		/// frame. Nothing resumes in the frame it yielded, except WaitForEndOfFrame.
		/// </summary>
		internal bool Ready(bool endPhase)
		{
			if (wait is WaitForEndOfFrame)
				return endPhase && (yieldFrame < Time.frameCount || !yieldedAtEnd);
			if (endPhase || yieldFrame >= Time.frameCount)
				return false;
			if (wait is WaitForSeconds)
				return Time.time >= until;
			if (wait is Coroutine co)
				return co.done;
			return true;
		}

		internal void Resume()
		{
			while (true) {
				IEnumerator top = stack.Peek();
				bool more = top.MoveNext();
				if (done)
					return;
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) {
						Stop();
						return;
					}
					continue;
				}
				if (top.Current is IEnumerator nested) {
					stack.Push(nested);
					continue;
				}
				wait = top.Current;
				yieldFrame = Time.frameCount;
				yieldedAtEnd = Engine.endOfFrame;
				if (wait is WaitForSeconds w)
					until = Time.time + w.seconds;
				return;
			}
		}

		internal void Stop()
		{
			done = true;
			Engine.coroutines.Remove(this);
		}
	}
}
