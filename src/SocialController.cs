/*
 * Activates Play Games as Unity's social platform when awoken and asks it to sign the player in;
 * LoggedIn reads false until the sign-in callback reports success.
 */
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Activates Play Games and signs the player in.
/// </summary>
public class SocialController : MonoBehaviour {

	public static SocialController instance;

	private bool loggedIn;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}

		// Activate has to run before Authenticate so that Social.localUser is the Play Games user.
		PlayGamesPlatform.Activate ();
		Social.localUser.Authenticate (OnAuthenticated);
	}

	private void OnAuthenticated(bool success)
	{
		loggedIn = success;
		Debug.Log (success ? "Signed in to Play Games" : "Play Games sign-in failed");
	}

	public bool LoggedIn {
		get {
			return loggedIn;
		}
	}
}
