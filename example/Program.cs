using System;
using UnityEngine;

/// <summary>
/// The start: does Unity's part for the game's scripts. It loads the scene, runs the frames and
/// presses what a player would press: Play, a tap through the tutorial, steering with the chosen
/// input, one pause, on until a missile ends the round, Restart, and back to the main menu.
/// Arguments (all optional): mode (Normal or Hard), input type (Touch, Joystick or Buttons), seed.
/// </summary>
public static class Program
{
	private const float roundTimeLimit = 300f;

	private static GameScene scene;
	private static Vector3 screenCentre;

	public static int Main(string[] args)
	{
		GameMode mode = args.Length > 0 ? Enum.Parse<GameMode>(args[0], true) : GameMode.Normal;
		Settings.InputTypes inputType = args.Length > 1 ? Enum.Parse<Settings.InputTypes>(args[1], true) : Settings.InputTypes.Touch;
		int seed = args.Length > 2 ? int.Parse(args[2]) : 1;

		UnityEngine.Random.InitState(seed);
		scene = GameScene.Load();
		screenCentre = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
		Settings.instance.InputType = inputType;
		Console.WriteLine(string.Format("Mode {0}, input {1}, seed {2}", mode, inputType, seed));

		Engine.Run(1f);
		Console.WriteLine("Main menu. Remove ads pressed:");
		scene.removeAdsButton.onClick.Invoke();

		Console.WriteLine("Play pressed");
		(mode == GameMode.Hard ? scene.playHardButton : scene.playButton).onClick.Invoke();
		Engine.Run(1f);
		Console.WriteLine("Tutorial shown: " + scene.tutorial.panel.activeSelf + ", state " + scene.gameState.State + ". Tap.");
		Input.SetMouse(true, screenCentre);
		Engine.Step();
		Input.SetMouse(false, screenCentre);

		bool ended = PlayRound(inputType, true);

		Console.WriteLine("Restart pressed");
		scene.restartButton.onClick.Invoke();
		ended &= PlayRound(inputType, false);

		Console.WriteLine("Menu pressed");
		scene.menuButton.onClick.Invoke();
		Engine.Run(1f);
		Console.WriteLine("Main menu shown: " + scene.screenManager.mainMenu.activeSelf + ", state " + scene.gameState.State + ", points " + scene.playerProfile.Points);

		return ended ? 0 : 1;
	}

	/// <summary>
	/// Steers until a missile ends the round, pausing once if asked, then waits for the end game
	/// menu. False if the round outlasted the time limit.
	/// </summary>
	private static bool PlayRound(Settings.InputTypes inputType, bool pauseOnce)
	{
		float startTime = Time.unscaledTime;
		int lastPrinted = -1;

		while (scene.gameState.State != GameState.States.Ended) {
			float roundTime = Time.unscaledTime - startTime;
			if (roundTime > roundTimeLimit) {
				Console.WriteLine("The round did not end in " + roundTimeLimit + " s");
				return false;
			}

			if (pauseOnce && roundTime >= 3f) {
				pauseOnce = false;
				Input.SetMouse(false, screenCentre);
				scene.pauseButton.onClick.Invoke();
				Engine.Run(1f);
				Console.WriteLine("Paused: state " + scene.gameState.State + ", time " + scene.guiManager.timeText.text);
				scene.pauseButton.onClick.Invoke();
			}

			Steer(inputType, roundTime);
			Engine.Step();

			if (Mathf.FloorToInt(Time.time) != lastPrinted) {
				lastPrinted = Mathf.FloorToInt(Time.time);
				PrintStatus();
			}
		}

		Input.SetMouse(false, screenCentre);
		PrintStatus();
		Engine.Run(1f);
		Console.WriteLine(string.Format("End game menu shown: {0}; score {1}, time {2}, stars {3}",
			scene.endGameMenu.panel.activeInHierarchy, scene.endGameMenu.scoreText.text, scene.endGameMenu.timeText.text, scene.endGameMenu.starsText.text));
		return true;
	}

	/// <summary>
	/// What the player's finger does, weaving on down the screen away from the missiles: a touch
	/// below the plane swinging left and right, a joystick drag the same way, or the turn buttons
	/// tapped left and right in turn.
	/// </summary>
	private static void Steer(Settings.InputTypes inputType, float roundTime)
	{
		float angle = -Mathf.PI * 0.5f + Mathf.Sin(roundTime * 0.8f);
		Vector3 direction = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
		switch (inputType) {
		case Settings.InputTypes.Touch:
			Input.SetMouse(true, screenCentre + direction * (Screen.width * 0.4f));
			break;
		case Settings.InputTypes.Joystick:
			Input.SetMouse(true, screenCentre + direction * 100f);
			break;
		case Settings.InputTypes.Buttons:
			float phase = roundTime % 3f;
			Input.SetMouse(phase < 0.4f || (phase >= 1.5f && phase < 1.9f), screenCentre + new Vector3(phase < 1.5f ? -200f : 200f, 0f, 0f));
			break;
		}
	}

	private static void PrintStatus()
	{
		GameState gameState = scene.gameState;
		Console.WriteLine(string.Format("[{0,5:0.0} s] time {1}, stars {2}, state {3}, missiles {4}, score {5}",
			Time.time, scene.guiManager.timeText.text, scene.guiManager.starsText.text, gameState.State, gameState.ActiveMissiles, gameState.Score));
	}
}
