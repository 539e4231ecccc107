using UnityEngine;

/// <summary>
/// On-screen turn buttons: holding the left half of the screen turns left (+1), the right half
/// turns right (-1).
/// </summary>
public class ButtonsInput : MonoBehaviour {

	public int NormalizedTurn {
		get {
			// Hidden buttons give no turn.
			if (!gameObject.activeInHierarchy || !Input.GetMouseButton (0)) {
				return 0;
			}

			return Input.mousePosition.x < Screen.width / 2 ? 1 : -1;
		}
	}

	public void Enable()
	{
		gameObject.SetActive (true);
	}

	public void Disable()
	{
		gameObject.SetActive (false);
	}
}
