using UnityEngine;

/// <summary>
/// Homing missile: turns toward its target at most turnRate radians per second and explodes on
/// the player or on another missile.
/// </summary>
public class Missile : MonoBehaviour {

	public string missileName;
	public Transform target;
	public float speed = 20f;
	public float turnRate = 2f;

	public bool WasVisible { get; set; }

	private Rigidbody2D rb2d;
	private Collider2D col2d;

	/// <summary>
	/// Set once this missile's collision has been counted, so a pair gives one bonus.
	/// </summary>
	private bool counted;

	void Awake()
	{
		rb2d = GetComponent<Rigidbody2D> ();
		col2d = GetComponent<Collider2D> ();
	}

	/// <summary>
	/// Re-arms a pooled missile for a new target.
	/// </summary>
	public void Reset(Transform target)
	{
		this.target = target;
		WasVisible = false;
		counted = false;
		col2d.enabled = true;
	}

	/// <summary>
	/// Sets the heading in radians: body rotation and velocity along it.
	/// </summary>
	public void SetAngle(float angle)
	{
		rb2d.rotation = angle * Mathf.Rad2Deg;
		rb2d.velocity = new Vector2 (Mathf.Cos (angle), Mathf.Sin (angle)) * speed * GameParamsProvider.instance.Params.speedMultiplier;
	}

	void FixedUpdate()
	{
		float angle = rb2d.rotation * Mathf.Deg2Rad;
		Vector2 toTarget = new Vector2 (target.position.x - rb2d.position.x, target.position.y - rb2d.position.y);
		float targetAngle = Mathf.Atan2 (toTarget.y, toTarget.x);

		// DeltaAngle takes the shorter way round.
		float deltaAngle = Mathf.DeltaAngle (angle * Mathf.Rad2Deg, targetAngle * Mathf.Rad2Deg) * Mathf.Deg2Rad;
		float maxTurn = turnRate * Time.fixedDeltaTime;

		SetAngle (angle + Mathf.Clamp (deltaAngle, -maxTurn, maxTurn));
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag ("Missile")) {
			// Both missiles get this trigger; the first to handle it gives the bonus and marks
			// both.
			Missile otherMissile = other.GetComponent<Missile> ();
			if (!counted && !otherMissile.counted) {
				if (GameState.instance.State == GameState.States.Running) {
					GameController.instance.AdditionalMissilesDestroyed (2);
				}
				Exploded ();
				otherMissile.Exploded ();
			}
			Explode ();
		} else if (other.CompareTag ("Player")) {
			Explode ();
		}
	}

	/// <summary>
	/// Marks this missile as already counted.
	/// </summary>
	public void Exploded()
	{
		counted = true;
	}

	/// <summary>
	/// Deactivates it without telling the manager.
	/// </summary>
	public void Remove()
	{
		gameObject.SetActive (false);
	}

	private void Explode()
	{
		col2d.enabled = false;
		gameObject.SetActive (false);
		GameController.instance.MissileDestroyed (this);
	}
}
