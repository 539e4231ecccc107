using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns one kind of power-up (the pool's prefab is tagged "Shield" or "Boost"); the scene has
/// one manager per kind.
/// </summary>
public class PowerUpManager : CollectiblesManager {

	/// <summary>
	/// Frees the power-up if it is one of this manager's; ignores it otherwise.
	/// </summary>
	public void PowerUpCollected(GameObject powerUp)
	{
		Free (powerUp);
	}

	public List<GameObject> PowerUps {
		get {
			return active;
		}
	}
}
