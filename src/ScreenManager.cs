using UnityEngine;

/// <summary>
/// Switches between the main menu, the game HUD, the end game menu and the shop.
/// </summary>
public class ScreenManager : MonoBehaviour {

	public static ScreenManager instance;

	public GameObject mainMenu;
	public GameObject gameHUD;
	public GameObject endGameMenu;
	public GameObject shop;
	public Player player;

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
	/// Shows only the main menu and puts the player back on menu speed.
	/// </summary>
	public void ShowMainMenu()
	{
		mainMenu.SetActive (true);
		gameHUD.SetActive (false);
		endGameMenu.SetActive (false);
		shop.SetActive (false);

		player.SetMenuSpeed (true);
	}
}
