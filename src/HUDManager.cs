/*
 * Each frame, points arrows at the edge of the HUD toward stars, power-ups and missiles lying
 * outside the game camera's view, which is widened by detectorMargin. Indicators come from pools,
 * are placed on the HUD camera's border in the target's direction, and are all deactivated and
 * rebuilt on the next frame. A missile gets an indicator only until it first enters the view;
 * after that, WasVisible keeps it unmarked.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDManager : MonoBehaviour {
	
	public static HUDManager instance;
	
	public Camera gameCamera;
	public Camera hudCamera;

	public ObjectPool starIndicatorsPool;
	public ObjectPool powerUpIndicatorsPool;
	public ObjectPool missileIndicatorsPool;

	public float detectorMargin;
	public float indicatorMargin;

	private StarsManager starsManager;
	private PowerUpManager[] powerUpManagers;
	private MissilesManager missilesManager;

	private List<GameObject> indicators;

	private Rect cameraRect;
	private float halfCameraWidth;
	private float halfCameraHeight;
	private float cameraAspect;

	private float halfHudCameraWidth;
	private float halfHudCameraHeight;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}

		indicators = new List<GameObject>();
	}
	
	// Use this for initialization
	void Start () {
		starsManager = StarsManager.instance;
		powerUpManagers = FindObjectsOfType<PowerUpManager> ();
		missilesManager = MissilesManager.instance;

		float cameraFrustumHeight = 2 * gameCamera.orthographicSize;
		float cameraFrustumWidth = cameraFrustumHeight * gameCamera.aspect;

		// The rect is the frustum plus the margin on every side; for example, 160 by 100 with a
		// margin of 5 gives 170 by 110. Update moves it to follow the camera.
		cameraRect = new Rect (0f, 0f, cameraFrustumWidth + detectorMargin * 2, cameraFrustumHeight + detectorMargin * 2);

		halfCameraWidth = cameraFrustumWidth * 0.5f;
		halfCameraHeight = cameraFrustumHeight * 0.5f;

		cameraAspect = gameCamera.aspect;

		float hudCameraHeight = 2 * hudCamera.orthographicSize;
		float hudCameraWidth = hudCameraHeight * hudCamera.aspect;

		halfHudCameraWidth = hudCameraWidth * 0.5f;
		halfHudCameraHeight = hudCameraHeight * 0.5f;
	}

	// Update is called once per frame
	void Update () {
		// A Rect position is its lower-left corner, so it is the camera centre minus the half-size
		// and the margin.
		cameraRect.position = new Vector2 (gameCamera.transform.position.x - halfCameraWidth - detectorMargin, gameCamera.transform.position.y - halfCameraHeight - detectorMargin);
		ClearIndicators ();
		
		foreach (GameObject star in starsManager.Stars) {
			if (!cameraRect.Contains (star.transform.position)) {
				AddIndicator (star, starIndicatorsPool.Obtain ());
			} 
		}
		
		foreach (PowerUpManager powerUpManager in powerUpManagers) {
			foreach (GameObject powerUp in powerUpManager.PowerUps) {
				if (!cameraRect.Contains (powerUp.transform.position)) {
					AddIndicator (powerUp, powerUpIndicatorsPool.Obtain ());
				}
			}
		}
		
		foreach (Missile missile in missilesManager.Missiles) {
			// Once a missile has been seen, it never gets an indicator again.
			if (missile.WasVisible) {
				continue;
			}
			
			if (cameraRect.Contains (missile.transform.position)) {
				missile.WasVisible = true;
			} else {
				AddIndicator (missile.gameObject, missileIndicatorsPool.Obtain ());
			}
		}
	}
	
	private void AddIndicator(GameObject target, GameObject indicator)
	{
		Vector2 direction = target.transform.position - gameCamera.transform.position;
		Vector2 indicatorPos = new Vector2 ();
		float indicatorRotation = 0f;

		// Ratio of horizontal to vertical distance; above the camera aspect, the line from the
		// centre reaches a side edge first. Example: direction (100, 20) gives 5 > 1.6, which
		// picks the right edge. When direction.y is 0, the ratio is infinite and also takes the
		// side branch.
		float slope = direction.x / direction.y;

		if (Mathf.Abs (slope) > cameraAspect) {
			indicatorPos.x = halfHudCameraWidth - indicatorMargin;
			indicatorRotation = 270f;
			if (direction.x < 0) {
				indicatorPos.x *= -1;
				indicatorRotation = 90f;
			}
			// Similar triangles: y is scaled by the same factor that brought x to the edge, for
			// example 20 × (edgeX / 100).
			indicatorPos.y = direction.y * indicatorPos.x / direction.x;
		} else {
			indicatorPos.y = halfHudCameraHeight - indicatorMargin;
			indicatorRotation = 0f;
			if (direction.y < 0) {
				indicatorPos.y *= -1;
				indicatorRotation = 180f;
			}
			indicatorPos.x = direction.x * indicatorPos.y / direction.y;
		}

		// 0 points up, 180 down, 270 right and 90 left.
		indicator.transform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, indicatorRotation));
		// Offsets are relative to the HUD camera centre and use its z.
		indicator.transform.position = new Vector3 (hudCamera.transform.position.x + indicatorPos.x, hudCamera.transform.position.y + indicatorPos.y, hudCamera.transform.position.z);
		indicator.SetActive (true);
		indicators.Add (indicator);
	}

	private void ClearIndicators()
	{
		// Deactivates last frame's indicators and forgets them; they are not returned to the pools
		// here.
		foreach (GameObject indicator in indicators) {
			indicator.SetActive (false);
		}

		indicators.Clear ();
	}
	
}
