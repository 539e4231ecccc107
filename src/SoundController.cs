using UnityEngine;

/// <summary>
/// Tells whether game sounds are on, as stored in PlayerPrefs.
/// </summary>
public class SoundController : MonoBehaviour {

	public static SoundController instance;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// On unless the "GameSound" key is set to 0.
	/// </summary>
	public bool GameSoundEnabled {
		get {
			return PlayerPrefs.GetInt ("GameSound", 1) != 0;
		}
	}
}
