using UnityEngine;

/// <summary>
/// Player options kept in PlayerPrefs: input type, whether the tutorial was shown and the external
/// controller switch.
/// </summary>
public class Settings : MonoBehaviour {

	public delegate void OnInputChanged(InputTypes inputType);

	public enum InputTypes
	{
		Touch, Joystick, Buttons
	}

	public static Settings instance;

	/// <summary>
	/// Static, like the GameState events, so subscribers must remove themselves.
	/// </summary>
	public static event OnInputChanged InputChangedListeners;

	private const string InputTypeKey = "InputType";
	private const string TutorialShowedKey = "TutorialShowed";
	private const string ExternalControllerKey = "ExternalControllerEnabled";

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}
	}

	public void TutorialShowed()
	{
		PlayerPrefs.SetInt (TutorialShowedKey, 1);
	}

	public InputTypes InputType {
		get {
			return (InputTypes)PlayerPrefs.GetInt (InputTypeKey, (int)InputTypes.Touch);
		}
		set {
			PlayerPrefs.SetInt (InputTypeKey, (int)value);
			if (InputChangedListeners != null) {
				InputChangedListeners (value);
			}
		}
	}

	public bool ShowTutorial {
		get {
			return PlayerPrefs.GetInt (TutorialShowedKey, 0) == 0;
		}
	}

	public bool ExternalControllerEnabled {
		get {
			return PlayerPrefs.GetInt (ExternalControllerKey, 0) == 1;
		}
		set {
			PlayerPrefs.SetInt (ExternalControllerKey, value ? 1 : 0);
		}
	}
}
