// Stand-in for the CN Controls plug-in's controller base class: a plain, offline stand-in.
using System;
using UnityEngine;

/// <summary>
/// Base of the on-screen controls: raises ControllerMovedEvent with the control's input.
/// </summary>
public abstract class CNAbstractController : MonoBehaviour
{
	public event Action<Vector3, CNAbstractController> ControllerMovedEvent;

	public virtual void Enable()
	{
		enabled = true;
	}

	public virtual void Disable()
	{
		enabled = false;
	}

	protected void OnControllerMoved(Vector3 input)
	{
		if (ControllerMovedEvent != null) {
			ControllerMovedEvent(input, this);
		}
	}
}
