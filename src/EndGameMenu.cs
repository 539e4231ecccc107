using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the round's score, time and stars, and hides itself once the game leaves the Ended state.
/// </summary>
public class EndGameMenu : MonoBehaviour {

	public GameObject panel;
	public Text scoreText;
	public Text timeText;
	public Text starsText;

	void OnEnable ()
	{
		GameState.StateChangedListeners += OnStateChanged;
	}

	void OnDisable ()
	{
		GameState.StateChangedListeners -= OnStateChanged;
	}

	public void Show()
	{
		GameState gameState = GameState.instance;

		scoreText.text = gameState.Score.ToString ();
		timeText.text = gameState.CurrentTime.ToString ();
		starsText.text = gameState.StarsCollected.ToString ();

		panel.SetActive (true);
	}

	private void OnStateChanged(GameState.States state)
	{
		if (state != GameState.States.Ended) {
			panel.SetActive (false);
		}
	}
}
