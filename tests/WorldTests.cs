/*
 * Checks the world around the player: clouds kept in a window around the camera, HUD indicators
 * for off-screen stars and missiles, the time and star texts, the pause button's fade, and pickup
 * spin. Objects are found through Play.Active by name ending, and FindObjectsOfType sees only
 * active objects, so deactivated clouds or indicators drop out of the counts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldTests
{
	/// <summary>
	/// Whether every active cloud lies in the window of quadrants around the camera's quadrant.
	/// </summary>
	private static void AssertCloudsAround(GameScene scene, int count)
	{
		List<Transform> clouds = Play.Active("Cloud(Clone)");
		Assert.Equal(count, clouds.Count);
		// The window reaches 2.5 + spread quadrants from the camera in x and y; e.g. spread 2 and
		// quadrantSize 100 allow offsets up to 450.
		float reach = (2.5f + scene.cloudsManager.spread) * scene.cloudsManager.quadrantSize;
		foreach (Transform cloud in clouds) {
			Vector3 offset = cloud.position - scene.gameCamera.transform.position;
			Assert.InRange(offset.x, -reach, reach);
			Assert.InRange(offset.y, -reach, reach);
		}
	}

	[Fact]
	public void CloudsFollowTheCameraUntilRemoved()
	{
		GameScene scene = Play.Load();
		AssertCloudsAround(scene, 25);

		// After the player jumps far away and the camera resets, waiting past updateInterval must
		// leave 25 clouds around the new camera position.
		scene.player.SetPosition(1000f, -2000f);
		scene.cameraController.Reset();
		Engine.Run(scene.cloudsManager.updateInterval + 0.1f);
		AssertCloudsAround(scene, 25);

		// After RemoveClouds no cloud returns, even once the camera moves and a second passes.
		scene.cloudsManager.RemoveClouds();
		Assert.Empty(Play.Active("Cloud(Clone)"));
		scene.player.SetPosition(0f, 0f);
		scene.cameraController.Reset();
		Engine.Run(1f);
		Assert.Empty(Play.Active("Cloud(Clone)"));
	}

	[Fact]
	public void TheHudPointsAtOffScreenStarsAndAtAMissileOnlyUntilSeen()
	{
		GameScene scene = Play.Round();
		scene.starsManager.StopSpawning();
		GameObject star = scene.starsManager.Stars[0];
		// A star 200 units right of the camera is off screen, so one indicator must show right of
		// the HUD camera, turned to 270 degrees in z.
		star.transform.position = scene.gameCamera.transform.position + new Vector3(200f, 0f, 0f);
		Engine.Step();
		Transform indicator = Assert.Single(Play.Active("Star Indicator(Clone)"));
		Assert.Equal(270f, indicator.eulerAngles.z, 1);
		Assert.True(indicator.position.x > scene.hudCamera.transform.position.x);

		star.transform.position = scene.gameCamera.transform.position + new Vector3(10f, 10f, 0f);
		Engine.Step();
		Assert.Empty(Play.Active("Star Indicator(Clone)"));

		Engine.Run(1.2f);
		Missile missile = scene.missilesManager.Missiles[0];
		Assert.Single(Play.Active("Missile Indicator(Clone)"));
		// Once the missile has been on screen for a frame, its indicator stays gone even after it
		// moves 200 units away.
		missile.transform.position = scene.gameCamera.transform.position + new Vector3(-10f, 10f, 0f);
		Engine.Step();
		missile.transform.position = scene.gameCamera.transform.position + new Vector3(0f, 200f, 0f);
		Engine.Step();
		Assert.Empty(Play.Active("Missile Indicator(Clone)"));
	}

	[Fact]
	public void TheHudShowsTheTimeAsMinutesAndSecondsTheStarsAndFadesThePauseButton()
	{
		GameScene scene = Play.Round();
		scene.missilesManager.StopSpawning();
		// 65.2 s reads 1:05, minutes and zero-padded seconds, and a star pickup updates starsText
		// within Play.Hit's two frames.
		Engine.Run(65.2f);
		Assert.Equal("1:05", scene.guiManager.timeText.text);
		int stars = scene.gameState.StarsCollected;
		Play.Hit(scene.starsManager.Stars[0], scene.player.gameObject);
		Assert.Equal((stars + 1).ToString(), scene.guiManager.starsText.text);

		scene.pauseButton.onClick.Invoke();
		// Half a second after pausing the button has faded to alpha 0 and scale 0.3; after
		// resuming both are back to 1.
		Engine.Run(0.5f);
		Assert.Equal(0f, scene.pauseButton.image.color.a);
		Assert.Equal(0.3f, scene.pauseButton.transform.localScale.x, 3);
		scene.pauseButton.onClick.Invoke();
		Engine.Run(0.5f);
		Assert.Equal(1f, scene.pauseButton.image.color.a);
		Assert.Equal(1f, scene.pauseButton.transform.localScale.x, 3);
	}

	[Fact]
	public void PickupsSpinByTheirSpeedEachSecondAndNotWhilePaused()
	{
		GameScene scene = Play.Round();
		Transform star = scene.starsManager.Stars[0].transform;
		float angle = star.eulerAngles.z;
		Engine.Run(1f);
		// Each second turns the star by rotationSpeed degrees in z, to one decimal; while paused
		// its angle must not change at all.
		Assert.Equal(angle + star.GetComponent<Rotate>().rotationSpeed, star.eulerAngles.z, 1);

		scene.pauseButton.onClick.Invoke();
		angle = star.eulerAngles.z;
		Engine.Run(1f);
		Assert.Equal(angle, star.eulerAngles.z);
	}
}
