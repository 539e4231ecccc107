/*
 * Coordinates a play session between the spawn managers, GameState, Player, the camera and
 * Time.timeScale. A run goes through PrepareGame, then StartGame, which either freezes time for
 * the tutorial and starts spawning from EndTutorial, or starts spawning at once. Next comes
 * GameOver, which stops spawning, reports the score and shows the end menu after a delay. EndGame
 * resets everything and returns to the main menu, while Restart begins a new run. Manager
 * references are cached in Start, so the public methods depend on Start having run first.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	public static GameController instance;

	public Player player;

	public EndGameMenu endGameMenu;

	public Tutorial tutorial;

	[HideInInspector]
	public GameState state;	

	private MissilesManager missilesManager;
	private StarsManager starsManager;
	private CameraController cameraController;
	private ReportManager reportManager;
	private GameState gameState;
	private GameParamsProvider paramsProvider;

	private PowerUpManager[] powerUpsManagers;

	public float cameraYOffset = -20f;

	public float endGameDelay = 0.8f;
	public float gameOverCameraSpeed = 4f;
	public Vector2 gameOverCameraOffset = new Vector2(0f, -20f);

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		missilesManager = MissilesManager.instance;
		starsManager = StarsManager.instance;
		// Picks up the PowerUpManager objects that are active when Start runs; managers created
		// later are not included.
		powerUpsManagers = FindObjectsOfType<PowerUpManager> ();
		cameraController = CameraController.instance;
		reportManager = ReportManager.instance;
		gameState = GameState.instance;
		paramsProvider = GameParamsProvider.instance;
	}

	public void PrepareGame(GameMode gameMode)
	{
		gameState.SetGameMode (gameMode);
		paramsProvider.SetGameMode (gameMode);

		// Ramps camera speed from 1 to 20 over one second through SetCameraSpeed, even while time
		// is frozen.
		iTween.ValueTo (gameObject, iTween.Hash (
					"from", 1f,
					"to", 20f,
					"time", 1f,
					"onupdate", "SetCameraSpeed",
					"ignoretimescale", true
					));

		SetCameraOffset ();
	}

	private void SetCameraSpeed(float speed)
	{
		cameraController.speed = speed;
	}

	public void StartGame()
	{
		// Restores normal time, because the run may begin from a paused or frozen state.
		Time.timeScale = 1f;

		missilesManager.Reset ();
		starsManager.Reset ();
		foreach (PowerUpManager powerUpManager in powerUpsManagers) {
			powerUpManager.Reset();
		}		

		// Camera speed matches the player's speed, so the camera keeps pace.
		cameraController.speed = player.speed;
		player.SetMenuSpeed (false);
		
		// During the tutorial, Restart and spawning are deferred until the tutorial calls
		// EndTutorial.
		if (Settings.instance.ShowTutorial) {
			ShowTutorial ();
		} else {
			gameState.Restart ();
			starsManager.StartSpawning ();
			missilesManager.StartSpawning ();
			
			foreach (PowerUpManager powerUpManager in powerUpsManagers) {
				powerUpManager.StartSpawning ();
			}
		}
	}

	public void EndGame()
	{
		// Restores time in case the run ends from the pause state, where timeScale is 0.
		Time.timeScale = 1f;

		gameState.EndGame ();
		missilesManager.Reset ();
		starsManager.Reset ();
		cameraController.Reset ();
		player.Reset ();
		
		foreach (PowerUpManager powerUpManager in powerUpsManagers) {
			powerUpManager.Reset();
		}

		ScreenManager.instance.ShowMainMenu ();
	}

	public void Restart()
	{
		player.Reset ();
		SetCameraOffset ();
		StartGame ();
	}

	private void SetCameraOffset()
	{
		// Touch input uses no vertical offset; other inputs shift the camera by cameraYOffset,
		// which defaults to -20.
		cameraController.offset = new Vector2 (0f, Settings.instance.InputType == Settings.InputTypes.Touch ? 0f : cameraYOffset);
	}

	private void ShowTutorial()
	{
		// Time stays frozen until EndTutorial sets it back to 1.
		Time.timeScale = 0f;
		gameState.Tutorial ();
		tutorial.Show (EndTutorial);
	}

	public void EndTutorial()
	{
		Settings.instance.TutorialShowed ();

		Time.timeScale = 1f;
		gameState.Restart ();

		starsManager.StartSpawning ();
		missilesManager.StartSpawning ();
		
		foreach (PowerUpManager powerUpManager in powerUpsManagers) {
			powerUpManager.StartSpawning ();
		}
	}

	public void Pause()
	{
		Time.timeScale = 0f;
		gameState.Pause ();
	}

	public void Resume()
	{
		Time.timeScale = 1f;
		gameState.Resume ();
		// Reapplies the offset from the current input type.
		SetCameraOffset ();
	}

	public void StarCollected(GameObject star)
	{
		starsManager.StarCollected (star);
		gameState.StarCollected ();
	}

	public void PowerUpCollected(GameObject powerUp)
	{
		// Every power-up manager is told about the pickup, whichever one spawned it.
		foreach (PowerUpManager powerUpManager in powerUpsManagers) {
			powerUpManager.PowerUpCollected(powerUp);
		}

		if (powerUp.CompareTag ("Shield")) {
			// A shield picked up while a shield is active scores a bonus instead of reactivating.
			if (player.ShieldActive) {
				AdditionalPowerUpCollected ();
			} else {
				player.ActivateShield ();
			}
		} else if (powerUp.CompareTag ("Boost")) {
			player.ActivateBoost ();
		}
	}
	
	public void AdditionalMissilesDestroyed(int numMissiles)
	{
		gameState.AdditionalMissilesDestroyed (numMissiles);
	}
	
	public void AdditionalPowerUpCollected()
	{
		gameState.AdditionalPowerUpCollected ();
	}
	
	public void MissileDestroyed(Missile missile)
	{
		missilesManager.MissileDestroyed (missile);
		gameState.MissileDestroyed ();
	}

	public void GameOver(Missile missile)
	{
		starsManager.StopSpawning ();
		missilesManager.StopSpawning ();
		missilesManager.SetRandomTarget ();
		
		foreach(PowerUpManager powerUpManager in powerUpsManagers)
		{
			powerUpManager.StopSpawning();
		}
		
		// With the defaults, the camera slows to 4 and shifts down by 20 while the end menu is
		// pending.
		cameraController.speed = gameOverCameraSpeed;
		cameraController.offset = gameOverCameraOffset;

		gameState.GameOver ();
		
		reportManager.ReportScore (gameState, missile.missileName);
		
		// Invoke uses scaled time, so the menu appears endGameDelay seconds later, 0.8 by default.
		Invoke ("ShowEndGameMenu", endGameDelay);	
	}
	
	private void ShowEndGameMenu()
	{
		endGameMenu.Show ();	
	}

}
