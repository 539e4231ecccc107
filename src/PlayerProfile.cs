using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the player's points, the ads-removed flag and the owned planes, in PlayerPrefs and in the
/// cloud save. Points are the stars collected in each finished round.
/// </summary>
public class PlayerProfile : MonoBehaviour {

	public static PlayerProfile instance;

	public CloudSaveManager cloudSaveManager;
	public Planes planes;

	private const string PROFILE_KEY = "Profile";

	private int points;
	private bool adsRemoved;
	private List<int> unlockedPlanes;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}

		Parse (PlayerPrefs.GetString (PROFILE_KEY, "0;0;"));
	}

	void Start ()
	{
		planes.SetUnlockedPlanes (unlockedPlanes);

		cloudSaveManager.Initialize (OnCloudSaveLoaded);
		StartCoroutine (LoadCloudSave ());
	}

	void OnEnable ()
	{
		GameState.StateChangedListeners += OnStateChanged;
	}

	void OnDisable ()
	{
		GameState.StateChangedListeners -= OnStateChanged;
	}

	/// <summary>
	/// Waits for the sign-in, since the cloud save needs it.
	/// </summary>
	private IEnumerator LoadCloudSave()
	{
		while (!SocialController.instance.LoggedIn) {
			yield return null;
		}

		cloudSaveManager.Load ();
	}

	/// <summary>
	/// The cloud values replace the local ones.
	/// </summary>
	private void OnCloudSaveLoaded(byte[] data)
	{
		Parse (System.Text.Encoding.UTF8.GetString (data));
		PlayerPrefs.SetString (PROFILE_KEY, ToText ());
		PlayerPrefs.Save ();

		planes.SetUnlockedPlanes (unlockedPlanes);
	}

	private void OnStateChanged(GameState.States state)
	{
		if (state == GameState.States.Ended) {
			points += GameState.instance.StarsCollected;
			Save ();
		}
	}

	public void SetAdsRemoved(bool adsRemoved)
	{
		this.adsRemoved = adsRemoved;
		Save ();
	}

	public bool CanBuyPlane(int planeId, int price)
	{
		return points >= price && !unlockedPlanes.Contains (planeId);
	}

	public void BuyPlane(int planeId, int price)
	{
		points -= price;
		unlockedPlanes.Add (planeId);
		Save ();
	}

	private void Save()
	{
		string text = ToText ();

		PlayerPrefs.SetString (PROFILE_KEY, text);
		PlayerPrefs.Save ();

		cloudSaveManager.Save (System.Text.Encoding.UTF8.GetBytes (text));
	}

	/// <summary>
	/// Example: 120 points, ads removed, planes 1 and 2 give "120;1;1,2".
	/// </summary>
	private string ToText()
	{
		List<string> ids = new List<string> ();
		foreach (int id in unlockedPlanes) {
			ids.Add (id.ToString ());
		}

		return points + ";" + (adsRemoved ? 1 : 0) + ";" + string.Join (",", ids.ToArray ());
	}

	private void Parse(string text)
	{
		string[] parts = text.Split (';');

		points = int.Parse (parts [0]);
		adsRemoved = parts [1] == "1";

		unlockedPlanes = new List<int> ();
		foreach (string id in parts [2].Split (new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)) {
			unlockedPlanes.Add (int.Parse (id));
		}
	}

	public bool AdsRemoved {
		get {
			return adsRemoved;
		}
	}

	public int Points {
		get {
			return points;
		}
	}
}
