/*
 * Gives the scene one star spawner: a collected star goes to the inherited Free, and Stars hands
 * out the inherited active list itself, not a copy.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns the stars the player collects.
/// </summary>
public class StarsManager : CollectiblesManager {

	public static StarsManager instance;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}
	}

	public void StarCollected(GameObject star)
	{
		Free (star);
	}

	public List<GameObject> Stars {
		get {
			return active;
		}
	}
}
