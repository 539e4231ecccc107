using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses instances of one prefab: an object the game set inactive again goes back into use.
/// </summary>
public class ObjectPool : MonoBehaviour {

	public GameObject prefab;

	private List<GameObject> objects = new List<GameObject> ();

	/// <summary>
	/// Returns an inactive object; the caller places and activates it.
	/// </summary>
	public GameObject Obtain()
	{
		foreach (GameObject pooled in objects) {
			if (!pooled.activeSelf) {
				return pooled;
			}
		}

		GameObject created = Instantiate (prefab);
		created.SetActive (false);
		objects.Add (created);
		return created;
	}
}
