/*
 * Shows the elapsed time and star count from GameState and fades and scales the pause button in or
 * out as the game state changes. It listens to GameState's static events only while enabled. The
 * pause button handler pauses or resumes through GameController, depending on the current state.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour {
	
	public static GUIManager instance;
	
	public Text timeText;
	public Text starsText;
	public Button pauseButton;

	private GameState gameState;

	void Awake()
	{
		if (instance == null) {
			// Survives scene loads; any later duplicate destroys itself.
			DontDestroyOnLoad (gameObject);
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}
	}


	// Use this for initialization
	void Start () {
		gameState = GameState.instance;
	}

	
	/// <summary>
	/// In any state other than Running or Paused, pressing the button does nothing.
	/// </summary>
	public void OnPause()
	{
		if (gameState.State == GameState.States.Running) {
			GameController.instance.Pause ();
		} else if (gameState.State == GameState.States.Paused) {
			GameController.instance.Resume ();
		}
	}
	
	void OnEnable () {
		GameState.ChangedListeners += UpdateUI;
		GameState.StateChangedListeners += OnStateChanged;
	}

	void OnDisable () {
		GameState.ChangedListeners -= UpdateUI;
		GameState.StateChangedListeners -= OnStateChanged;
	}


	private void HidePauseButton()
	{
		// iTween calls OnPauseButtonAlphaChange by name on each step; ignoretimescale lets the
		// fade play while the game is paused at timeScale 0.
		iTween.ValueTo (gameObject, iTween.Hash (
					"from", 1f,
					"to", 0f,
					"time", 0.3f,
					"onupdate", "OnPauseButtonAlphaChange",
					"ignoretimescale", true
					));

		iTween.ScaleTo (pauseButton.gameObject, iTween.Hash (
					"scale", new Vector3(0.3f, 0.3f, 1f),
					"time", 0.4f,
					"ignoretimescale", true
					));
	}

	private void ShowPauseButton()
	{
		iTween.ValueTo (gameObject, iTween.Hash (
					"from", 0f,
					"to", 1f,
					"time", 0.4f,
					"onupdate", "OnPauseButtonAlphaChange",
					"ignoretimescale", true
					));

		iTween.ScaleTo (pauseButton.gameObject, iTween.Hash (
					"scale", Vector3.one,
					"time", 0.4f,
					"ignoretimescale", true
					));
	}

	private void OnPauseButtonAlphaChange(float alpha)
	{
		// Replaces only alpha and keeps the image's RGB.
		pauseButton.image.color = new Color (pauseButton.image.color.r, pauseButton.image.color.g, pauseButton.image.color.b, alpha);
	}

	private void OnStateChanged(GameState.States state)
	{
		if (state == GameState.States.Running) {
			ShowPauseButton();
		} else {
			// Every state except Running, including Tutorial and Ended, hides the button.
			HidePauseButton();
		}
	}

	private void UpdateUI()
	{
		timeText.text = FormatTime (gameState.CurrentTime);
		starsText.text = gameState.StarsCollected.ToString ();
	}
	
	private string FormatTime (int seconds)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder ();
		
		// Formats gameState.CurrentTime as minutes:seconds using integer division, for example 125
		// gives 2 and "05", so "2:05".
		stringBuilder.Append (Mathf.FloorToInt (gameState.CurrentTime / 60));
		stringBuilder.Append (":");
		stringBuilder.Append ((gameState.CurrentTime % 60).ToString ("00"));
		
		return stringBuilder.ToString ();
	}
}
