/*
 * Turns player input into steering for Player from a joystick, touch or mouse position, analog
 * axes, or on-screen buttons. The input type comes from Settings, and steering happens only while
 * GameState is Running. It listens to static Settings and GameState events so that the joystick
 * and button UI are enabled only for the active type during play.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
		public Camera gameCamera;
		public CNJoystick joystick;
		public ButtonsInput buttonsInput;

		public float touchDeadSpotHeight = 10;
		public float analogDeadSpot = 0.1f;

		private Settings.InputTypes inputType;
		private GameState.States state;
	
		private Player player;
		private Rigidbody2D rb2d;
	
		private void Start()
		{
				player = GetComponent<Player>();
				rb2d = GetComponent<Rigidbody2D>();
		
				state = GameState.instance.State;
		
				OnInputChanged(Settings.instance.InputType);
		
				Settings.InputChangedListeners += OnInputChanged;
				GameState.StateChangedListeners += OnStateChanged;
		}

		/// <summary>
		/// The events are static, so the handlers are removed with the component.
		/// </summary>
		private void OnDestroy()
		{
				Settings.InputChangedListeners -= OnInputChanged;
				GameState.StateChangedListeners -= OnStateChanged;
		}

		private void OnStateChanged(GameState.States state)
		{
				this.state = state;
				CheckInput(state);
		}
	
		private void OnInputChanged(Settings.InputTypes type)
		{
				inputType = type;
		
				if (inputType == Settings.InputTypes.Joystick)
				{
						// Joystick movement sets the target angle directly through JoystickMoved.
						joystick.ControllerMovedEvent += JoystickMoved;
				}
				else
				{
						joystick.ControllerMovedEvent -= JoystickMoved;
				}
		
				CheckInput(state);
		}
	
		private void CheckInput(GameState.States state)
		{
				// Outside Running both controls are disabled, whatever the input type.
				if (state == GameState.States.Running)
				{
						if (inputType == Settings.InputTypes.Joystick)
								joystick.Enable();
						else
								joystick.Disable();
			
			
						if (inputType == Settings.InputTypes.Buttons)
								buttonsInput.Enable();
						else
								buttonsInput.Disable();
				}
				else
				{
						joystick.Disable();
						buttonsInput.Disable();
				}
		}
	
		private void JoystickMoved(Vector3 position, CNAbstractController obj)
		{
				player.TargetAngle = Mathf.Atan2(position.y, position.x);
		}
	
		private void Update()
		{
				if (!player.Active)
						return;
		
				if (state != GameState.States.Running)
						return;
		
				if (Settings.instance.ExternalControllerEnabled)
				{
						// Analog axes are read only while the mouse button or touch is not held.
						if (!Input.GetMouseButton(0))
						{
								Vector2 analogInput = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
				
								// The square of the magnitude is compared, so a dead spot of 0.1
								// means a stick magnitude of about 0.32.
								if (analogInput.SqrMagnitude() > analogDeadSpot)
										player.TargetAngle = Mathf.Atan2(analogInput.y, analogInput.x);
						}
				}
		
		
				if (inputType == Settings.InputTypes.Touch)
				{
						if (Input.GetMouseButton(0))
						{
								Vector3 touch = gameCamera.ScreenToWorldPoint(Input.mousePosition);
				
								// Camera centre plus half the camera height is the top edge of the
								// view, so touches within touchDeadSpotHeight of the top are
								// ignored.
								if (touch.y < gameCamera.transform.position.y + CameraController.instance.CameraHeight * 0.5f - touchDeadSpotHeight)
								{
										// Steers toward the touched world point, measured from the
										// player's position.
										Vector2 direction = new Vector2(touch.x - rb2d.position.x, touch.y - rb2d.position.y);
					
										player.TargetAngle = Mathf.Atan2(direction.y, direction.x);
								}
						}
				}
		
				if (inputType == Settings.InputTypes.Buttons)
				{
						player.NormalizedTurn = buttonsInput.NormalizedTurn;
				}
		}
}
