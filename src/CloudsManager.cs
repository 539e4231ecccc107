/*
 * Keeps a square grid of cells centred on the camera's grid position, each cell holding one pooled
 * cloud placed near its centre with random jitter and a random half-turn. Awake sizes a fixed cell
 * array from the camera frustum. CreateClouds fills every cell and starts the UpdateClouds
 * coroutine. Every updateInterval seconds, that coroutine frees cells that have left the window
 * around the camera and fills uncovered grid positions with free cells. RemoveClouds stops the
 * coroutine and deactivates every cloud.
 */
using UnityEngine;
using System.Collections;

public class CloudsManager : MonoBehaviour {

	/// <summary>
	/// One reusable grid cell: x and y are grid coordinates in quadrantSize units, and free means
	/// it holds no cloud.
	/// </summary>
	private class Quadrant
	{
		public GameObject cloud;
		public int x;
		public int y;
		public Vector2 position;
		public bool free = true;		
	}

	public static CloudsManager instance;

	public Camera gameCamera;
	public ObjectPool[] cloudPools;

	public float updateInterval = 0.5f;	
	public float quadrantSize = 80f;
	public float spread = 0.2f;
	public float cloudsRotation = 30f;
	
	private Quadrant[] quadrants;
	
	private int additionalQuadrants = 1;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}

		float cameraFrustumHeight = 2 * gameCamera.orthographicSize;
		float cameraFrustumWidth = cameraFrustumHeight * gameCamera.aspect;
		float maxFrustum = Mathf.Max (cameraFrustumWidth, cameraFrustumHeight) * 0.8f;
		// Example: orthographicSize 50 and aspect 1.6 give a 160 by 100 frustum, so the maximum is
		// 160 × 0.8 = 128; then 128 × 3 / 80 = 4.8, halved is 2.4, and the ceiling gives 3 cells
		// on each side of the camera.
		additionalQuadrants = Mathf.CeilToInt ((maxFrustum * 3f / quadrantSize) / 2f);
		

		// With 3 extra cells per side this allocates (4 × 2)² = 64 cells, while the window uses
		// only (2 × 3 + 1)² = 49, which leaves spare free cells.
		int numQuadrants = (int)Mathf.Pow((additionalQuadrants + 1) * 2, 2);
		quadrants = new Quadrant[numQuadrants];
		for(int i = 0; i < quadrants.Length; i++)
		{
			quadrants[i] = new Quadrant();
		} 
	}

	void Start()
	{
		CreateClouds ();
	}

	public void CreateClouds()
	{
		// Camera grid coordinate, for example x = 130 with size 80 gives 1.625, which rounds to 2.
		int cameraX = Mathf.RoundToInt (gameCamera.transform.position.x / quadrantSize);
		int cameraY = Mathf.RoundToInt (gameCamera.transform.position.y / quadrantSize);

		int startX = cameraX - additionalQuadrants;
		int startY = cameraY - additionalQuadrants;

		// Fills cells row by row, each row 2n+1 wide; cells beyond the array's share of the window
		// land in rows past cameraY + additionalQuadrants and are freed by the coroutine's first
		// pass, which runs immediately.
		foreach(Quadrant quadrant in quadrants)
		{
			PopulateQuadrant(quadrant, startX, startY);

			startX++;
			if(startX > cameraX + additionalQuadrants)
			{
				startX = cameraX - additionalQuadrants;
				startY++;
			}
		}

		StartCoroutine ("UpdateClouds");
	}

	public void RemoveClouds()
	{
		StopCoroutine ("UpdateClouds");

		foreach(Quadrant quadrant in quadrants)
		{
			ClearQuadrant(quadrant);
		}
	}

	IEnumerator UpdateClouds()
	{
		while(true)
		{
			int cameraX = Mathf.RoundToInt (gameCamera.transform.position.x / quadrantSize);
			int cameraY = Mathf.RoundToInt (gameCamera.transform.position.y / quadrantSize);

			foreach(Quadrant quadrant in quadrants)
			{
				if(quadrant.x < cameraX - additionalQuadrants || quadrant.x > cameraX + additionalQuadrants ||
					quadrant.y < cameraY - additionalQuadrants || quadrant.y > cameraY + additionalQuadrants)
					{
						ClearQuadrant(quadrant);
					}
			}
			
			for(int x = cameraX - additionalQuadrants; x < cameraX + additionalQuadrants + 1; x++)
			{
				for(int y = cameraY - additionalQuadrants; y < cameraY + additionalQuadrants + 1; y++)
				{
					// Linear search over the whole array for an occupied cell at this position, so
					// each pass costs window size times array length.
					bool quadrantExist = false;
					foreach(Quadrant quadrant in quadrants)
					{
						if(!quadrant.free && quadrant.x == x && quadrant.y == y)
						{
							quadrantExist = true;
							break;
						}
					}

					if(!quadrantExist)
					{
						PopulateQuadrant(ObtainFreeQuadrant(), x, y);
					}
				}
			}

			// WaitForSeconds uses scaled time, so the grid stops updating while Time.timeScale is
			// 0.
			yield return new WaitForSeconds(updateInterval);
		}
	}

	/// <summary>
	/// Returns the first free cell, or null when every cell is occupied.
	/// </summary>
	private Quadrant ObtainFreeQuadrant()
	{
		foreach(Quadrant quadrant in quadrants)
		{
			if(quadrant.free)
			{
				return quadrant;
			}
		}
		return null;
	}

	private void ClearQuadrant(Quadrant quadrant)
	{
		if(quadrant.cloud != null)
		{
			// The cloud is only deactivated, not destroyed.
			quadrant.cloud.SetActive(false);
			quadrant.cloud = null;
		}

		quadrant.free = true;
	}

	private void PopulateQuadrant (Quadrant quadrant, int x, int y)
	{
		quadrant.free = false;
		quadrant.x = x;
		quadrant.y = y;

		// Jitter range, for example 0.2 × 80 = 16 world units either way on each axis.
		float s = spread * quadrantSize;

		// Integer Random.Range excludes its maximum, so any pool index from 0 to Length-1 can be
		// chosen.
		GameObject cloud = cloudPools[UnityEngine.Random.Range(0, cloudPools.Length)].Obtain();
		cloud.transform.position = new Vector3(x * quadrantSize + Random.Range(-s, s), 
			y * quadrantSize + Random.Range(-s, s), 
			cloud.transform.position.z);
		
		// Each cloud faces either cloudsRotation or cloudsRotation + 180 degrees, with equal odds.
		cloud.transform.eulerAngles = new Vector3(0, 0, cloudsRotation + (UnityEngine.Random.Range(0f, 1f) < 0.5f ? 0f : 180f));
		cloud.SetActive(true);
		quadrant.cloud = cloud;
	}

}
