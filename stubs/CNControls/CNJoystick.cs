// Stand-in for the CN Controls plug-in's joystick: a plain, offline stand-in driven by the mouse / first touch.
using UnityEngine;

/// <summary>
/// The first held frame sets the centre; each held frame reports the drag from it, divided by
/// dragRadius and at most 1 long.
/// </summary>
public class CNJoystick : CNAbstractController
{
	/// <summary>
	/// In screen pixels.
	/// </summary>
	public float dragRadius = 100f;

	private bool held;
	private Vector3 centre;

	/// <summary>
	/// Also forgets the centre, since a disabled joystick gets no Update to see the release.
	/// </summary>
	public override void Disable()
	{
		base.Disable();
		held = false;
	}

	void Update()
	{
		if (!Input.GetMouseButton(0)) {
			held = false;
			return;
		}

		if (!held) {
			held = true;
			centre = Input.mousePosition;
		}

		Vector3 input = (Input.mousePosition - centre) / dragRadius;
		input.z = 0f;
		if (input.magnitude > 1f) {
			input = input.normalized;
		}

		OnControllerMoved(input);
	}
}
