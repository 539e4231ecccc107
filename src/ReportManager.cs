/*
 * Gives the scene one shared instance that writes each round's mode, score with its time, star and
 * bonus parts, and missile, as well as ad removals, to the Unity log.
 */
using UnityEngine;

/// <summary>
/// Reports round results and purchases to the log.
/// </summary>
public class ReportManager : MonoBehaviour {

	public static ReportManager instance;

	void Awake()
	{
		// A later copy destroys its own GameObject, so instance keeps the first one to wake while
		// that one exists.
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}
	}

	public void ReportScore(GameState gameState, string missileName)
	{
		Debug.Log (string.Format ("Score: mode {0}, score {1} (time {2}, stars {3}, bonus {4}), missile {5}",
			gameState.GameMode, gameState.Score, gameState.TimeScore, gameState.StarsScore, gameState.BonusScore, missileName));
	}

	public void ReportAdsRemoved()
	{
		Debug.Log ("Ads removed");
	}
}
