// Stand-in for the iTween tweening plug-in: a plain, offline stand-in with only ValueTo and ScaleTo, moving linearly.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One tween per component: it is added to the target, advances each Update and destroys itself
/// when done.
/// </summary>
public class iTween : MonoBehaviour
{
	private bool scaling;
	private float from;
	private float to;
	private Vector3 startScale;
	private Vector3 endScale;
	private float duration;
	private string onUpdate;
	private bool ignoreTimeScale;
	private float elapsed;

	/// <summary>
	/// Builds a Hashtable from key, value pairs.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// Moves a float from "from" to "to" over "time", sending each value to the "onupdate" method
	/// of the target's scripts.
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = Add(target, args);
		tween.from = ToFloat(args["from"]);
		tween.to = ToFloat(args["to"]);
		tween.onUpdate = (string)args["onupdate"];
	}

	/// <summary>
	/// Takes target.transform.localScale to "scale" over "time".
	/// </summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = Add(target, args);
		tween.scaling = true;
		tween.startScale = target.transform.localScale;
		tween.endScale = (Vector3)args["scale"];
	}

	private static iTween Add(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.duration = ToFloat(args["time"]);
		tween.ignoreTimeScale = args["ignoretimescale"] != null && Convert.ToBoolean(args["ignoretimescale"]);
		return tween;
	}

	private static float ToFloat(object value)
	{
		return value == null ? 0f : Convert.ToSingle(value);
	}

	void Update()
	{
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		bool done = elapsed >= duration;
		float t = done ? 1f : elapsed / duration;

		if (scaling) {
			transform.localScale = done ? endScale : Vector3.Lerp(startScale, endScale, t);
		} else if (onUpdate != null) {
			gameObject.SendMessage(onUpdate, done ? to : from + (to - from) * t);
		}

		if (done) {
			Destroy(this);
		}
	}
}
