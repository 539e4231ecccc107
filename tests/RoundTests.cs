/*
 * Plays rounds through the scene's buttons and game controller and checks GameState moving between
 * Tutorial, Running, Paused, Ended and Ready, along with the clock, time scale, the end menu and
 * the score parts. Play.Round starts with the tutorial already seen, while Play.Load alone leaves
 * it for the first round. CurrentTime counts whole seconds, so runs stop a fraction past the
 * second they check.
 */
using UnityEngine;
using Xunit;

public class RoundTests
{
	[Fact]
	public void AMissileThatHitsThePlayerEndsTheRound()
	{
		GameScene scene = Play.Round();
		Assert.Equal(GameState.States.Running, scene.gameState.State);
		Engine.Run(2.6f);
		// 2.6 s of running gives CurrentTime 2, and by then exactly one missile has spawned.
		Assert.Equal(2, scene.gameState.CurrentTime);
		Missile missile = Assert.Single(scene.missilesManager.Missiles);

		// The hit runs inside Play.Log so the console text it writes can be searched for the score
		// and missile name.
		string log = Play.Log(() => Play.Hit(missile, scene.player.gameObject));

		Assert.Equal(GameState.States.Ended, scene.gameState.State);
		Assert.False(scene.player.Active);
		Assert.False(missile.gameObject.activeSelf);
		Assert.Contains("score " + scene.gameState.Score, log);
		Assert.Contains("missile " + missile.missileName, log);
		Assert.False(scene.endGameMenu.panel.activeSelf);
		// The end menu stays hidden until endGameDelay has passed; the 0.05 s margin covers frame
		// steps.
		Engine.Run(scene.gameController.endGameDelay + 0.05f);
		Assert.True(scene.endGameMenu.panel.activeSelf);
		Assert.Equal(scene.gameState.Score.ToString(), scene.endGameMenu.scoreText.text);
	}

	[Fact]
	public void TheFirstRoundWaitsFrozenOnTheTutorialUntilATap()
	{
		GameScene scene = Play.Load();
		scene.playButton.onClick.Invoke();
		// The first tap after Play still leaves the round in Tutorial, and with timeScale 0 two
		// seconds bring no missiles or stars.
		Play.Tap();
		Assert.Equal(GameState.States.Tutorial, scene.gameState.State);
		Engine.Run(2f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(scene.missilesManager.Missiles);
		Assert.Empty(scene.starsManager.Stars);

		// A second tap starts the round and hides the tutorial; Restart later must set timeScale
		// back to 1.
		Play.Tap();
		Assert.Equal(GameState.States.Running, scene.gameState.State);
		Assert.False(scene.tutorial.panel.activeSelf);
		Engine.Run(1.2f);
		Assert.NotEmpty(scene.missilesManager.Missiles);

		scene.gameController.Restart();
		Assert.Equal(GameState.States.Running, scene.gameState.State);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void APauseStopsTheClockUntilResumed()
	{
		GameScene scene = Play.Round();
		Engine.Run(1.6f);
		scene.pauseButton.onClick.Invoke();
		Assert.Equal(GameState.States.Paused, scene.gameState.State);
		// While paused neither clock nor player moves: 1.6 s before the pause gives CurrentTime 1,
		// still 1 after 5 s, and 2 after a further running second.
		Vector3 position = scene.player.transform.position;
		Engine.Run(5f);
		Assert.Equal(1, scene.gameState.CurrentTime);
		Assert.Equal(position, scene.player.transform.position);

		scene.pauseButton.onClick.Invoke();
		Assert.Equal(GameState.States.Running, scene.gameState.State);
		Engine.Run(1f);
		Assert.Equal(2, scene.gameState.CurrentTime);
	}

	[Fact]
	public void RestartPlaysAgainAndTheMenuButtonGoesBackToTheMainMenu()
	{
		GameScene scene = Play.Round();
		Engine.Run(1.2f);
		Play.Hit(scene.missilesManager.Missiles[0], scene.player.gameObject);
		// Once the round has Ended, the pause button must not change the state.
		scene.pauseButton.onClick.Invoke();
		Assert.Equal(GameState.States.Ended, scene.gameState.State);
		Engine.Run(1f);

		scene.restartButton.onClick.Invoke();
		Assert.Equal(GameState.States.Running, scene.gameState.State);
		Assert.True(scene.player.Active);
		Assert.Empty(scene.missilesManager.Missiles);
		Assert.Equal(0, scene.gameState.CurrentTime);
		Assert.False(scene.endGameMenu.panel.activeSelf);
		// Two frames let velocity settle at player.speed after Restart, and at menuSpeed once the
		// menu button returns to Ready.
		Engine.Step(2);
		Assert.Equal(scene.player.speed, Play.Speed(scene.player), 3);

		scene.menuButton.onClick.Invoke();
		Assert.Equal(GameState.States.Ready, scene.gameState.State);
		Assert.True(scene.screenManager.mainMenu.activeSelf);
		Assert.False(scene.screenManager.gameHUD.activeSelf);
		Engine.Step(2);
		Assert.Equal(scene.player.menuSpeed, Play.Speed(scene.player), 3);
	}

	[Fact]
	public void TheScoreFloorsEachPartWithTheModesMultiplier()
	{
		// Hard mode scores each part after its multiplier; three seconds give TimeScore 4, showing
		// the floor.
		GameScene scene = Play.Round(GameMode.Hard);
		GameObject star = scene.starsManager.Stars[0];
		Play.Hit(star, scene.player.gameObject);
		Assert.False(star.activeSelf);
		scene.gameController.AdditionalPowerUpCollected();
		scene.gameController.AdditionalMissilesDestroyed(2);
		Engine.Run(3.2f);

		GameState gameState = scene.gameState;
		Assert.Equal(1, gameState.StarsCollected);
		Assert.Equal(15, gameState.StarsScore);
		Assert.Equal(3, gameState.CurrentTime);
		Assert.Equal(4, gameState.TimeScore);
		Assert.Equal(30, gameState.AdditionalMissilesScore);
		Assert.Equal(15, gameState.AdditionalPowerUpsScore);
		Assert.Equal(45, gameState.RecentBonusScore);
		// The total 64 is 15 for the star, 4 for time and the 45 of bonuses, itself 30 for
		// missiles plus 15 for the power-up.
		Assert.Equal(64, gameState.Score);
	}
}
