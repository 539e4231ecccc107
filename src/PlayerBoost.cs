/*
 * Temporarily multiplies Player.SpeedMultiplier by the configured boost value and ends the boost
 * after the configured time using a coroutine. Player reads Active to raise the engine pitch.
 */
using UnityEngine;
using System.Collections;

public class PlayerBoost : MonoBehaviour
{
	public bool Active { get { return active; } }

	private Player player;

	private bool active;
	private Coroutine waitCoroutine;
	private GameParamsProvider paramsProvider;
	
	private YieldInstruction activeWait = new WaitForEndOfFrame();

	private void Awake()
	{
		player = GetComponent<Player>();
	}

	private void Start()
	{
		paramsProvider = GameParamsProvider.instance;
	}

	public void Reset()
	{
		// Stopping the timer first keeps an old coroutine from ending a later boost.
		if(waitCoroutine != null)
			StopCoroutine(waitCoroutine);
		
		if (active)
			Deactivate();
	}
	
	[ContextMenu("Activate")]
	public void Activate()
	{
		active = true;
		// A second Activate while boosted multiplies again, so a value of 1.5 gives 2.25, and
		// restarts the timer. Deactivate sets the multiplier back to 1 regardless.
		player.SpeedMultiplier *= paramsProvider.playerBoostValue;

		if(waitCoroutine != null)
			StopCoroutine(waitCoroutine);
		
		waitCoroutine = StartCoroutine(WaitToEnd(paramsProvider.playerBoostTime));
	}

	IEnumerator WaitToEnd(float time)
	{
		// Uses scaled Time.time, so the remaining boost time does not run down while timeScale is
		// 0.
		float endTime = Time.time + time;

		while (endTime > Time.time)
			yield return activeWait;

		Deactivate();
	}
	
	[ContextMenu("Deactivate")]
	public void Deactivate()
	{
		active = false;
		player.SpeedMultiplier = 1;
	}
}
