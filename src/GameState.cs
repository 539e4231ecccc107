/*
 * Holds the run's state and counters and derives the score from them. Scored counters and
 * multipliers live in SaltedInt wrappers, each built in Awake with a random second argument from
 * -1000 to 999. Three static events report changes: state changes fire only when the state
 * differs, general changes drive HUD refreshes, and bonus changes report each bonus. Restart
 * zeroes the counters, records the start time and starts a half-second timer coroutine; GameOver
 * and EndGame stop it after a final time update.
 */
using UnityEngine;
using System.Collections;

public class GameState : MonoBehaviour {

	public delegate void OnStateChanged(States state);
	public delegate void OnChanged();
	public delegate void OnBonusChanged();

	public enum States
	{
		Ready, Running, Paused, Ended, Tutorial, PreStart
	}

	public static GameState instance;

	public static event OnStateChanged StateChangedListeners;
	public static event OnChanged ChangedListeners;
	public static event OnBonusChanged BonusChangedListeners;

	private States state;
	
	/// <summary>
	/// numMissiles counts every missile spawned; activeMissiles falls again as missiles are
	/// destroyed.
	/// </summary>
	private int numMissiles;
	private int activeMissiles;
	
	private float startTime;
	
	private SaltedInt currentTime;
	private SaltedInt starsCollected;
	private SaltedInt additionalMissiles;
	private SaltedInt additionalPowerUps;
	/// <summary>
	/// Counts volleys, not individual missiles.
	/// </summary>
	private int numMissilesSpawned;
	
	/// <summary>
	/// Multipliers: stars 10, time 1, extra missiles 10, extra power-ups 10.
	/// </summary>
	private SaltedInt starsScoreMultiplier;
	private SaltedInt timeScoreMultiplier;
	private SaltedInt additionalMissilesScoreMultiplier;
	private SaltedInt additionalPowerUpsScoreMultiplier;

	private GameMode gameMode;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}

		CreateValues ();
	}

	private void CreateValues()
	{
		currentTime = new SaltedInt(0, Random.Range(-1000, 1000));
		starsCollected = new SaltedInt(0, Random.Range(-1000, 1000));
		additionalMissiles = new SaltedInt(0, Random.Range(-1000, 1000));
		additionalPowerUps = new SaltedInt(0, Random.Range(-1000, 1000));
		starsScoreMultiplier = new SaltedInt (10, Random.Range(-1000, 1000));
		timeScoreMultiplier = new SaltedInt (1, Random.Range(-1000, 1000));
		additionalMissilesScoreMultiplier = new SaltedInt (10, Random.Range(-1000, 1000));
		additionalPowerUpsScoreMultiplier = new SaltedInt (10, Random.Range(-1000, 1000));
	}

	public void Restart()
	{
		numMissilesSpawned = 0;
		numMissiles = 0;
		CurrentTime = 0;
		StarsCollected = 0;
		activeMissiles = 0;
		additionalMissiles.Value = 0;
		additionalPowerUps.Value = 0;
			
		// Time.time is scaled game time, so time spent paused at timeScale 0 does not add to
		// elapsed seconds.
		startTime = Time.time;

		DispatchChangeEvent ();

		// Started by name so StopCoroutine with the same name can stop it.
		StartCoroutine ("CheckCurrentTime");
		ChangeState (States.Running);
	}

	public void SetGameMode(GameMode gameMode)
	{
		this.gameMode = gameMode;
	}
	
	public void Tutorial()
	{
		ChangeState (States.Tutorial);
	}
	
	public void Pause()
	{
		ChangeState (States.Paused);
	}
	
	public void Resume()
	{
		ChangeState (States.Running);
	}
	
	public void GameOver()
	{		
		// Listeners see Ended before the final time update and its change event.
		ChangeState (States.Ended);
		StopCoroutine ("CheckCurrentTime");
		UpdateCurrentTime ();
	}
	
	public void EndGame()
	{
		ChangeState (States.Ready);
		StopCoroutine ("CheckCurrentTime");
		UpdateCurrentTime ();
	}
	
	public void StarCollected()
	{
		StarsCollected++;
		DispatchChangeEvent ();
	}
	
	public void MissileSpawned()
	{
		numMissiles++;
		activeMissiles++;
		DispatchChangeEvent ();
	}
	
	public void MissilesVollySpawned()
	{
		numMissilesSpawned++;
		DispatchChangeEvent ();
	}
	
	public void MissileDestroyed()
	{
		activeMissiles--;
	}
	
	public void AdditionalMissilesDestroyed(int numMissiles)
	{		
		additionalMissiles.Value = (int)additionalMissiles + numMissiles;
		// Bonus points add up as they happen, for example 3 missiles × 10 × a 1.5 score multiplier
		// gives 45.
		RecentBonusScore += Mathf.FloorToInt (numMissiles * (int)additionalMissilesScoreMultiplier * GameParamsProvider.instance.Params.scoreMultiplier);
		
		DispatchBonusChangeEvent ();
		DispatchChangeEvent ();
	}
	
	public void AdditionalPowerUpCollected()
	{
		additionalPowerUps++;
		RecentBonusScore += Mathf.FloorToInt ((int)additionalPowerUpsScoreMultiplier * GameParamsProvider.instance.Params.scoreMultiplier);
		
		DispatchBonusChangeEvent ();
		DispatchChangeEvent ();
	}
	
	private IEnumerator CheckCurrentTime()
	{
		// The first update comes after half a second.
		yield return new WaitForSeconds (0.5f);

		while (true) {
			UpdateCurrentTime();
			yield return new WaitForSeconds (0.5f);
		}
	}

	private void UpdateCurrentTime()
	{
		// Whole seconds only; because the event fires only when the value changes, polling every
		// 0.5 s gives about one change event per second.
		int elapsedTime = (int)Mathf.Floor (Time.time - startTime);

		if (CurrentTime != elapsedTime) {
			CurrentTime = elapsedTime;
			DispatchChangeEvent ();
		}
	}

	private void ChangeState(States state)
	{
		// Setting the same state again is ignored and sends no event.
		if (this.state != state) {
			this.state = state;
			if (StateChangedListeners != null) {
				StateChangedListeners (this.state);
			}
		}
	}

	private void DispatchChangeEvent()
	{
		if (ChangedListeners == null) {
			return;
		}
		
		ChangedListeners ();
	}
	
	private void DispatchBonusChangeEvent()
	{
		if (BonusChangedListeners == null) {
			return;
		}
		
		BonusChangedListeners ();
	}

	public int StarsScore {
		get {
			// Example: 7 stars × 10 × 1.5 gives 105. Each score part is floored on its own, so
			// Score is a sum of floored parts.
			return Mathf.FloorToInt(StarsCollected * (int)starsScoreMultiplier * GameParamsProvider.instance.Params.scoreMultiplier);
		}
	}

	public int TimeScore {
		get {
			return Mathf.FloorToInt(CurrentTime * (int)timeScoreMultiplier * GameParamsProvider.instance.Params.scoreMultiplier);
		}
	}

	public int AdditionalMissilesScore {
		get {
			return Mathf.FloorToInt((int)additionalMissiles * (int)additionalMissilesScoreMultiplier * GameParamsProvider.instance.Params.scoreMultiplier);
		}
	}

	public int AdditionalPowerUpsScore {
		get {
			return Mathf.FloorToInt((int)additionalPowerUps * (int)additionalPowerUpsScoreMultiplier * GameParamsProvider.instance.Params.scoreMultiplier);
		}
	}

	public int BonusScore {
		get {
			return AdditionalMissilesScore + AdditionalPowerUpsScore;
		}
	}

	public int Score
	{
		get {
			// Example: 105 from stars, plus 60 s × 1 × 1.5 = 90 from time, plus any bonus, makes
			// the total.
			return StarsScore + TimeScore + BonusScore;
		}
	}

	public States State {
		get {
			return state;
		}
	}

	public int NumMissiles {
		get {
			return numMissiles;
		}
	}

	public int ActiveMissiles {
		get {
			return activeMissiles;
		}
	}

	public int NumMissilesSpawned {
		get {
			return numMissilesSpawned;
		}
	}

	public GameMode GameMode {
		get {
			return gameMode;
		}
	}

	/// <summary>
	/// Grows by each bonus award; callers may read or set it.
	/// </summary>
	public int RecentBonusScore {
		get;
		set;
	}

	public int CurrentTime {
		get {
			return (int)currentTime;
		}
		// Writes go through the SaltedInt wrapper, like every scored counter.
		private set {
			currentTime.Value = value;
		}
	}

	public int StarsCollected {
		get {
			return (int)starsCollected;
		}
		private set {
			starsCollected.Value = value;
		}
	}
}
