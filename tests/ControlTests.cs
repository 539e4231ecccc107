/*
 * Drives steering and power-up rules through a loaded scene. Each test sets a touch, a joystick
 * drag, turn buttons or a gamepad axis, runs frames through Engine, and reads the player's heading
 * with Play.Heading, the angle of its Rigidbody2D velocity in degrees from +x. So -90 means
 * straight down, and a turn shows as the heading rising toward 0 or beyond. Tests that need a
 * running round use Play.Round, which skips the tutorial and presses Play.
 */
using UnityEngine;
using Xunit;

public class ControlTests
{
	/// <summary>
	/// Touch point whose hold the tests expect to turn a downward heading past -45 within half a
	/// second.
	/// </summary>
	private static readonly Vector3 right = new Vector3(650f, 640f, 0f);

	[Fact]
	public void ATouchSteersOnlyInARoundAndNotInTheDeadSpotAtTheTop()
	{
		GameScene scene = Play.Load();
		// Before Play is pressed this touch must not steer, so the heading stays at -90 within one
		// degree.
		Input.SetMouse(true, right);
		Engine.Run(0.5f);
		Assert.Equal(-90f, Play.Heading(scene.player), 1);

		scene.settings.TutorialShowed();
		scene.playButton.onClick.Invoke();
		// A touch 10 pixels below the top of the screen must leave the heading at -90 even in a
		// running round.
		Input.SetMouse(true, new Vector3(650f, Screen.height - 10f, 0f));
		Engine.Run(0.5f);
		Assert.Equal(-90f, Play.Heading(scene.player), 1);

		Input.SetMouse(true, right);
		Engine.Run(0.5f);
		Assert.True(Play.Heading(scene.player) > -45f);

		// The touch is released before forcing direction (-1, 0), so input can't turn the player
		// again; Abs is needed because Atan2 gives 180 or -180 for a leftward velocity.
		Input.SetMouse(false, right);
		scene.player.SetDirection(new Vector2(-1f, 0f));
		Engine.Run(0.5f);
		Assert.Equal(180f, Mathf.Abs(Play.Heading(scene.player)), 1);
		Assert.Equal(0f, Mathf.DeltaAngle(180f, scene.player.GetComponent<Rigidbody2D>().rotation), 1);
	}

	[Fact]
	public void TheJoystickAndTheTurnButtonsSteer()
	{
		GameScene scene = Play.Round();
		scene.settings.InputType = Settings.InputTypes.Joystick;
		// A first press places the stick at x 360; the drag 100 pixels right on later frames is
		// what turns the heading.
		Input.SetMouse(true, new Vector3(360f, 640f, 0f));
		Engine.Step();
		Input.SetMouse(true, new Vector3(460f, 640f, 0f));
		Engine.Run(0.5f);
		Assert.True(Play.Heading(scene.player) > -45f);

		Input.SetMouse(false, Vector3.zero);
		scene.settings.InputType = Settings.InputTypes.Buttons;
		Engine.Step();
		// Sampled after a frame with no touch, so the comparison covers only the 0.3 s spent
		// holding x 100.
		float heading = Play.Heading(scene.player);
		Input.SetMouse(true, new Vector3(100f, 640f, 0f));
		Engine.Run(0.3f);
		// DeltaAngle keeps the difference in -180..180, so the 30–70 degree turn is checked even
		// if the heading wraps past ±180.
		Assert.InRange(Mathf.DeltaAngle(heading, Play.Heading(scene.player)), 30f, 70f);
		PlayerTrail trail = scene.player.GetComponent<PlayerTrail>();
		Assert.True(trail.trailLeft.emissionRate < trail.trailRight.emissionRate);
		// With these arguments the left trail must sit at adjustment3Down in y, to three decimals.
		trail.UpdateTrail(0f, 0.6f, false);
		Assert.Equal(trail.adjustment3Down, trail.trailLeft.transform.localPosition.y, 3);

		Input.SetMouse(true, new Vector3(620f, 640f, 0f));
		heading = Play.Heading(scene.player);
		Engine.Run(0.3f);
		// A touch at x 620 turns the other way, by -30 to -70 degrees in 0.3 s.
		Assert.InRange(Mathf.DeltaAngle(heading, Play.Heading(scene.player)), -70f, -30f);

		Object.Destroy(scene.player.gameObject);
		scene.settings.InputType = Settings.InputTypes.Joystick;
		// Switching back to Joystick after the player is destroyed must leave the joystick
		// disabled.
		Assert.False(scene.joystick.enabled);
	}

	[Fact]
	public void AGamepadSteersBeyondItsDeadSpot()
	{
		GameScene scene = Play.Round();
		scene.settings.ExternalControllerEnabled = true;
		// An axis of 0.3 lies inside the dead spot and leaves the heading at -90; full deflection
		// must turn it past -45.
		Input.SetAxis("Horizontal", 0.3f);
		Engine.Run(0.5f);
		Assert.Equal(-90f, Play.Heading(scene.player), 1);

		Input.SetAxis("Horizontal", 1f);
		Engine.Run(0.5f);
		Assert.True(Play.Heading(scene.player) > -45f);
	}

	[Fact]
	public void AShieldTakesOneHitAndASecondShieldIsABonus()
	{
		GameScene scene = Play.Round();
		scene.missilesManager.StopSpawning();
		// The first shield pickup turns the shield on; the second, collected after spawnInterval,
		// adds 10 to AdditionalPowerUpsScore.
		Play.Hit(scene.shieldManager.PowerUps[0], scene.player.gameObject);
		Assert.True(scene.player.ShieldActive);
		Assert.Empty(scene.shieldManager.PowerUps);

		Engine.Run(scene.shieldManager.spawnInterval);
		Play.Hit(scene.shieldManager.PowerUps[0], scene.player.gameObject);
		Assert.Equal(10, scene.gameState.AdditionalPowerUpsScore);

		scene.missilesManager.StartSpawning();
		// The 1.2 s gives missiles time to appear; the hit must use up the shield yet leave the
		// player active and the round Running.
		Engine.Run(1.2f);
		Play.Hit(scene.missilesManager.Missiles[0], scene.player.gameObject);
		Assert.False(scene.player.ShieldActive);
		Assert.True(scene.player.Active);
		Assert.Equal(GameState.States.Running, scene.gameState.State);
	}

	[Fact]
	public void ABoostSpeedsUpUntilPlayerBoostTime()
	{
		GameScene scene = Play.Round();
		scene.missilesManager.StopSpawning();
		Play.Hit(scene.boostManager.PowerUps[0], scene.player.gameObject);
		Assert.True(scene.player.BoostActive);
		// Two frames let velocity settle at speed times playerBoostValue; it must hold 0.2 s
		// before playerBoostTime and be back to base speed 0.2 s after.
		Engine.Step(2);
		Assert.Equal(scene.player.speed * scene.paramsProvider.playerBoostValue, Play.Speed(scene.player), 3);

		Engine.Run(scene.paramsProvider.playerBoostTime - 0.2f);
		Assert.True(scene.player.BoostActive);
		Engine.Run(0.4f);
		Assert.False(scene.player.BoostActive);
		Assert.Equal(scene.player.speed, Play.Speed(scene.player), 3);
	}
}
