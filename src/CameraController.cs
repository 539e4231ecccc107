using UnityEngine;

/// <summary>
/// Eases the game camera toward its target plus offset, keeping the camera's own z.
/// </summary>
public class CameraController : MonoBehaviour {

	public static CameraController instance;

	public Transform target;
	public float speed = 5f;
	public Vector2 offset;

	private Camera gameCamera;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}

		gameCamera = GetComponent<Camera> ();
	}

	void Update()
	{
		transform.position = Vector3.Lerp (transform.position, Goal (), speed * Time.deltaTime);
	}

	/// <summary>
	/// Puts the camera on its goal at once.
	/// </summary>
	public void Reset()
	{
		transform.position = Goal ();
	}

	private Vector3 Goal()
	{
		return new Vector3 (target.position.x + offset.x, target.position.y + offset.y, transform.position.z);
	}

	public float CameraHeight {
		get {
			return 2f * gameCamera.orthographicSize;
		}
	}
}
