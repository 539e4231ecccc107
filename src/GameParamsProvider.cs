using UnityEngine;

/// <summary>
/// Hands out the GameParams of the current game mode (Normal until SetGameMode picks another),
/// plus the player's boost tuning.
/// </summary>
public class GameParamsProvider : MonoBehaviour {

	public static GameParamsProvider instance;

	public GameParams normalParams;
	public GameParams hardParams;

	public float playerBoostValue = 1.5f;
	public float playerBoostTime = 5f;

	private GameMode gameMode = GameMode.Normal;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}
	}

	public void SetGameMode(GameMode gameMode)
	{
		this.gameMode = gameMode;
	}

	public GameParams Params {
		get {
			return gameMode == GameMode.Hard ? hardParams : normalParams;
		}
	}
}
