using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns pooled collectibles around the player every spawnInterval seconds and keeps the active
/// ones until they are collected or reset.
/// </summary>
public abstract class CollectiblesManager : MonoBehaviour {

	public ObjectPool pool;
	public float spawnInterval = 3f;
	public FloatRange spawnDistance = new FloatRange (30f, 60f);
	/// <summary>
	/// Degrees.
	/// </summary>
	public FloatRange spawnAngle = new FloatRange (0f, 360f);

	protected List<GameObject> active = new List<GameObject> ();

	/// <summary>
	/// Spawns one now and then one every spawnInterval seconds of scaled time.
	/// </summary>
	public void StartSpawning()
	{
		Spawn ();
	}

	public void StopSpawning()
	{
		CancelInvoke ("Spawn");
	}

	/// <summary>
	/// Stops spawning and frees every active collectible.
	/// </summary>
	public void Reset()
	{
		StopSpawning ();

		foreach (GameObject item in active) {
			item.SetActive (false);
		}

		active.Clear ();
	}

	/// <summary>
	/// Deactivates and forgets an item of this manager; ignores any other.
	/// </summary>
	protected void Free(GameObject item)
	{
		if (active.Remove (item)) {
			item.SetActive (false);
		}
	}

	protected void Spawn()
	{
		GameObject item = pool.Obtain ();
		SpawnUtils.RandomizePosition (item.transform, GameController.instance.player.transform.position, spawnDistance, spawnAngle);
		item.SetActive (true);
		active.Add (item);

		Invoke ("Spawn", spawnInterval);
	}
}
