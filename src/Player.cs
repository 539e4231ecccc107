/*
 * Steers the player craft through its Rigidbody2D on every physics step. It turns either toward a
 * target angle (joystick, touch, or the pre-start state) or by a turn value clamped to -1..1
 * (buttons). Each step derives a heading in radians and sets rotation and velocity from it. It
 * also updates a tilt value that drives the sprite flip, the animator, the trail and the engine
 * pitch. Trigger contacts handle missiles, where the shield absorbs one hit and otherwise the game
 * ends, as well as stars and power-ups. Reset prepares the craft for a new run, and PlayerBoost
 * changes SpeedMultiplier.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
		public float angularSpeed = 1;
		public float tiltSpeed = 10;
		public float tiltPitchChange = 0.5f;
		public float boostPitchChange = 0.2f;
		public float menuSpeed;
		public float speed;
		public bool tiltEnabled = true;
		public GameObject render;
		public GameObject shield;
		public ParticleSystem explostion;
		public AudioSource explotionAudio;
		public Camera gameCamera;
		public Animator animator;
	
		public bool Active { get { return active; } }
		public float TargetAngle { set { targetAngle = value; } }
		/// <summary>
		/// Any input is clamped, so 5 becomes 1 and -3 becomes -1.
		/// </summary>
		public int NormalizedTurn { set { normalizedTurn = Mathf.Clamp(value, -1, 1); } }
		public AudioSource EngineAudio { get { return engineAudio; } }
		/// <summary>
		/// Raised by PlayerBoost while a boost is active and set back to 1 when it ends.
		/// </summary>
		public float SpeedMultiplier { get; set; }
		public bool ShieldActive { get { return shieldActive; } }
		public bool BoostActive { get { return boost.Active; } }
	
		private const float minAngle = 0.001f;
	
		private Rigidbody2D rb2d;
		private Collider2D col2d;
		private PlayerTrail trail;
		private bool active = true;
		private AudioSource engineAudio;
		private GameParamsProvider paramsProvider;
		private PlayerBoost boost;
	
		private float baseEnginePitch;
		private float targetAngle;
		private float tilt;
		private bool flip;
		private bool shieldActive;
		private int normalizedTurn;
		
		private float currentSpeed;

		private void Awake()
		{
				rb2d = GetComponent<Rigidbody2D>();
				col2d = GetComponent<Collider2D>();
				trail = GetComponent<PlayerTrail>();
				engineAudio = GetComponent<AudioSource>();
				boost = GetComponent<PlayerBoost>();
		
				// Captured once so the pitch set each step is the inspector pitch plus offsets,
				// rather than compounding.
				baseEnginePitch = engineAudio.pitch;
		
				currentSpeed = menuSpeed;
				SpeedMultiplier = 1;

				// Reset relies on the collider, trail and boost fetched above, so it must come
				// after them.
				Reset();
		}
	
		private void Start()
		{
				paramsProvider = GameParamsProvider.instance;
		}
	
		public void SetMenuSpeed(bool isInMenu)
		{
				currentSpeed = isInMenu ? menuSpeed : speed;
		}
	
		private void FixedUpdate()
		{
				if (!active)
						return;
		
				UpdateInput(Time.fixedDeltaTime);
		}
	
		private void UpdateInput(float deltaTime)
		{
				float endAngle;
				if (Settings.instance.InputType == Settings.InputTypes.Joystick || Settings.instance.InputType == Settings.InputTypes.Touch || GameState.instance.State == GameState.States.PreStart)
						endAngle = GetTargetBasedEndAngle(deltaTime);
				else
						endAngle = GetTurnBasedEndAngle(deltaTime);
		
				rb2d.rotation = endAngle * Mathf.Rad2Deg;
				// Example: currentSpeed 5, SpeedMultiplier 1 and a params multiplier of 1 give 5
				// units per second along the heading.
				rb2d.velocity = new Vector2(Mathf.Cos(endAngle), Mathf.Sin(endAngle)) * currentSpeed * SpeedMultiplier * paramsProvider.Params.speedMultiplier;
		
				// Keeps tilt within -1..1 for the animator, the trail emission and the pitch.
				tilt = Mathf.Clamp(tilt, -1, 1);
		
				// A tilt of exactly 0 keeps the previous flip.
				if (tilt < 0)
						flip = true;
				else if (tilt > 0)
						flip = false;
		
				render.transform.localScale = new Vector3(flip ? 1f : -1f, 1f, 1f);

				animator.SetFloat("Tilt", Mathf.Abs(tilt));

				trail.UpdateTrail(endAngle, tilt, flip);

				//engine pitch adjustment
				engineAudio.pitch = baseEnginePitch + Mathf.Abs(tilt) * tiltPitchChange + (boost.Active ? boostPitchChange : 0);
		}
	
		private float GetTurnBasedEndAngle(float deltaTime)
		{
				// Starts from the body's current rotation, so a zero turn holds the heading
				// unchanged.
				float startAngle = rb2d.rotation * Mathf.Deg2Rad;

				if (normalizedTurn == 0)
				{
						ReduceTilt(deltaTime);
						return startAngle;
				}

				float endAngle = startAngle + normalizedTurn * angularSpeed * paramsProvider.Params.speedMultiplier * deltaTime;

				if (tiltEnabled)
						tilt += (endAngle - startAngle) * deltaTime * tiltSpeed * paramsProvider.Params.speedMultiplier * 10f;

				return endAngle;
		}

		private float GetTargetBasedEndAngle(float deltaTime)
		{
				// The heading comes from the velocity direction rather than from the stored
				// rotation.
				float startAngle = Mathf.Atan2(rb2d.velocity.y, rb2d.velocity.x);
		
				// Mathf.DeltaAngle returns the shortest signed difference in degrees, between -180
				// and 180, which is then converted to radians.
				float deltaAngle = Mathf.DeltaAngle(startAngle * Mathf.Rad2Deg, targetAngle * Mathf.Rad2Deg) * Mathf.Deg2Rad;
				float endAngle = targetAngle;
		
				float absDelta = Mathf.Abs(deltaAngle);
				if (absDelta > minAngle || (absDelta - 2 * Mathf.PI) > minAngle)
				{
						if (deltaAngle > Mathf.PI)
								deltaAngle -= 2 * Mathf.PI;
						else if (deltaAngle < -Mathf.PI)
								deltaAngle = 2 * Mathf.PI - deltaAngle;
			
						// When more than one step is needed, the craft turns by the maximum step
						// toward the target; otherwise endAngle stays at targetAngle and it snaps
						// there. Example: from 0 toward pi/2 with a step of 0.02 rad, endAngle is
						// 0.02.
						if (absDelta > angularSpeed * paramsProvider.Params.speedMultiplier * deltaTime)
								endAngle = startAngle + Mathf.Sign(deltaAngle) * angularSpeed * paramsProvider.Params.speedMultiplier * deltaTime;
			
						if (tiltEnabled)
						{
								// Tilt follows the turn actually made this step, not the remaining
								// distance to the target.
								float angleDelta = Mathf.DeltaAngle(startAngle * Mathf.Rad2Deg, endAngle * Mathf.Rad2Deg) * Mathf.Deg2Rad;
								tilt += angleDelta * deltaTime * tiltSpeed * paramsProvider.Params.speedMultiplier * 10f;
						}
				}
				else
				{
						ReduceTilt(deltaTime);
				}
		
				return endAngle;
		}
	
		private void ReduceTilt(float deltaTime)
		{
				if (!tiltEnabled)
						return;
		
				if (Mathf.Abs(tilt) > Mathf.Epsilon)
				{
						// Tilt moves toward zero by one step per call and snaps to zero when less
						// than one step remains, so it never crosses zero. Example: tilt 0.15 with
						// a step of 0.2 becomes 0.
						if (Mathf.Abs(tilt) > deltaTime * tiltSpeed * paramsProvider.Params.speedMultiplier)
								tilt += (tilt > 0 ? -1 : 1) * deltaTime * tiltSpeed * paramsProvider.Params.speedMultiplier;
						else
								tilt = 0;
				}
		}
	
		private void OnTriggerEnter2D(Collider2D other)
		{
				// The missile branch does not check active, but the collider disabled below stops
				// further contacts.
				if (other.CompareTag("Missile"))
				{
						if (shieldActive)
						{
								// The shield absorbs exactly one missile.
								shieldActive = false;
								shield.SetActive(false);
						}
						else
						{
								GameController.instance.GameOver(other.GetComponent<Missile>());
				
								rb2d.velocity = Vector2.zero;
								render.SetActive(false);
				
								trail.Stop();
								// Disabling the collider and clearing active stops both physics
								// steering and further pickups.
								col2d.enabled = false;
								active = false;
				
								if (other.CompareTag("Missile"))
										other.GetComponent<Missile>().Exploded();
				
								explostion.transform.position = transform.position;
								explostion.gameObject.SetActive(true);
								explostion.Play();
				
								if (SoundController.instance.GameSoundEnabled)
										explotionAudio.Play();
						}
				}
				else if (active && other.CompareTag("Star"))
				{
						GameController.instance.StarCollected(other.gameObject);
				}
				else if (active && (other.CompareTag("Shield") || other.CompareTag("Boost")))
				{
						GameController.instance.PowerUpCollected(other.gameObject);
				}
		}
	
		public void Reset()
		{
				// Points the craft straight down and clears any button turn.
				SetDirection(Vector2.down);
				normalizedTurn = 0;
		
				col2d.enabled = true;
				render.SetActive(true);
				trail.Play();
		
				boost.Reset();
		
				shieldActive = false;
				shield.SetActive(false);
		
				active = true;
		
				explostion.Clear();
				explostion.gameObject.SetActive(false);
		
		}
	
		public void SetDirection(Vector2 direction)
		{
				// Atan2 keeps the quadrant, so a direction with negative x points left; straight
				// down gives -90 degrees.
				targetAngle = Mathf.Atan2(direction.y, direction.x);
				tilt = 0;
				flip = false;
		
				// Uses the raw speed without multipliers; the next FixedUpdate sets the velocity
				// again from currentSpeed.
				rb2d.velocity = direction * speed;
				rb2d.rotation = targetAngle * Mathf.Rad2Deg;
		}
	
		public void ActivateShield()
		{
				if (!shieldActive)
				{
						shieldActive = true;
						shield.SetActive(true);
				}
		}
	
		public void ActivateBoost()
		{
				boost.Activate();
		}
	
		public void SetPosition(Vector2 position)
		{
				rb2d.position = position;
		}
	
		public void SetPosition(float x, float y)
		{
				rb2d.position = new Vector2(x, y);
		}
	
		public void SetX(float x)
		{
				rb2d.position = new Vector2(x, rb2d.position.y);
		}

		public void SetY(float y)
		{
				rb2d.position = new Vector2(rb2d.position.x, y);
		}
}
