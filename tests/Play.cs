using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests do as a player or as the scene would: load a fresh scene, press Play, tap, move
/// an object onto another, and read what the game logs.
/// </summary>
static class Play
{
	/// <summary>
	/// A fresh scene with the tutorial already seen, Play pressed and one frame run.
	/// </summary>
	public static GameScene Round(GameMode mode = GameMode.Normal)
	{
		GameScene scene = Load();
		scene.settings.TutorialShowed();
		(mode == GameMode.Hard ? scene.playHardButton : scene.playButton).onClick.Invoke();
		Engine.Step();
		return scene;
	}

	public static GameScene Load()
	{
		UnityEngine.Random.InitState(7);
		GameScene scene = GameScene.Load();
		Engine.Step();
		return scene;
	}

	public static void Tap()
	{
		Input.SetMouse(true, new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
		Engine.Step();
		Input.SetMouse(false, new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
		Engine.Step();
	}

	/// <summary>
	/// Puts the object where the other is and runs two frames, so at least one physics step sees
	/// them meet.
	/// </summary>
	public static void Hit(GameObject item, GameObject other)
	{
		item.transform.position = other.transform.position;
		Engine.Step(2);
	}

	public static void Hit(Component item, GameObject other)
	{
		Hit(item.gameObject, other);
	}

	public static float Heading(Player player)
	{
		Vector2 velocity = player.GetComponent<Rigidbody2D>().velocity;
		return Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
	}

	public static float Speed(Player player)
	{
		return player.GetComponent<Rigidbody2D>().velocity.magnitude;
	}

	/// <summary>
	/// The active objects whose name ends so, e.g. "Star Indicator(Clone)".
	/// </summary>
	public static List<Transform> Active(string nameEnd)
	{
		List<Transform> found = new List<Transform>();
		foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>()) {
			if (transform.name.EndsWith(nameEnd)) {
				found.Add(transform);
			}
		}
		return found;
	}

	public static string Log(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}
}
