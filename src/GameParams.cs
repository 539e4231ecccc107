/*
 * Holds inspector-set tuning values, each defaulting to 1, as public fields with no logic.
 */
using UnityEngine;

public class GameParams : MonoBehaviour {

	public float speedMultiplier = 1f;
	public float fuelMultiplier = 1f;
	public float delayMultiplier = 1f;
	public float smokeEmissionMultiplier = 1f;
	public float scoreMultiplier = 1f;
	public float missilesDistanceMultiplier = 1f;
	public float AdsInterval = 1f;
}
