using UnityEngine;

/// <summary>
/// Shows the tutorial panel while the game is frozen and calls back on the first touch after
/// minShowTime. Runs on unscaled time, since timeScale is 0 meanwhile.
/// </summary>
public class Tutorial : MonoBehaviour {

	public GameObject panel;
	public float minShowTime = 0.5f;

	private System.Action callback;
	private float showTime;

	public void Show(System.Action callback)
	{
		this.callback = callback;
		showTime = Time.unscaledTime;
		panel.SetActive (true);
	}

	void Update ()
	{
		if (callback == null) {
			return;
		}

		if (Time.unscaledTime - showTime >= minShowTime && Input.GetMouseButton (0)) {
			// Cleared before the call so the callback runs only once.
			System.Action action = callback;
			callback = null;
			panel.SetActive (false);
			action ();
		}
	}
}
