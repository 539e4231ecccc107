/*
 * Checks how the missiles manager picks spawners, times volleys and places each volley's missiles
 * around the player. Waves leaves one spawner on and takes away the player's collider so the round
 * keeps running, and NextVolley steps until gameState.NumMissilesSpawned rises and returns the
 * missiles added since. NumMissilesSpawned counts volleys here, NumMissiles counts missiles.
 * Play.Load seeds Random with a fixed value, so the random choices and delays the assertions
 * depend on repeat from run to run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissileTests
{
	/// <summary>
	/// A round in which the player can't be hit and only the given spawner is on.
	/// </summary>
	private static GameScene Waves(System.Func<GameScene, MissileSpawner> on)
	{
		GameScene scene = Play.Round();
		// Without its collider the player can't be hit, so a round outlasts many volleys.
		scene.player.GetComponent<Collider2D>().enabled = false;
		MissileSpawner chosen = on(scene);
		// Every spawner but the chosen one is disabled; a test may enable another afterwards, as
		// the first one does.
		foreach (MissileSpawner spawner in scene.missilesManager.spawners) {
			spawner.enabled = spawner == chosen;
		}
		return scene;
	}

	/// <summary>
	/// Runs until the manager sends its next volley, then the frames that the volley's missiles
	/// take to come out; the missiles it added.
	/// </summary>
	private static List<Missile> NextVolley(GameScene scene, int frames = 6)
	{
		// Baselines: volleys sent so far and missiles spawned so far.
		int volleys = scene.gameState.NumMissilesSpawned;
		int before = scene.gameState.NumMissiles;
		// Stepping stops at the next volley or after 1000 frames, whichever comes first.
		for (int i = 0; i < 1000 && scene.gameState.NumMissilesSpawned == volleys; i++) {
			Engine.Step();
		}
		// Extra frames let missiles that come out one after another appear; the swarm check passes
		// 0 and still expects all four.
		Engine.Step(frames);
		List<Missile> missiles = scene.missilesManager.Missiles;
		int count = scene.gameState.NumMissiles - before;
		// New missiles are taken as the last count entries of Missiles; e.g. 3 before and 7 after
		// gives GetRange(Count - 4, 4).
		return missiles.GetRange(missiles.Count - count, count);
	}

	[Fact]
	public void TheManagerPicksSpawnersByVolleyCountProbabilityAndRepeatability()
	{
		GameScene scene = Waves(s => s.singleSpawner);
		// With no spawn delay the round volley comes out within NextVolley's default frames.
		scene.missileRoundSpawner.enabled = true;
		scene.missileRoundSpawner.spawnDelay = 0f;
		Assert.Single(NextVolley(scene));

		// startAtMissiles 4 lets the round spawner take part, and a zero probability for the
		// single spawner leaves the next volley to it, numMissiles strong.
		scene.missilesManager.startAtMissiles = 4;
		scene.singleSpawner.probability = 0f;
		Assert.Equal(scene.missileRoundSpawner.numMissiles, NextVolley(scene).Count);

		scene.singleSpawner.probability = 1f;
		// Even at probability 1000 the test expects the volley right after a round volley to be a
		// single missile, and startAtMissiles 20 keeps the round spawner out again.
		scene.missileRoundSpawner.probability = 1000f;
		Assert.Single(NextVolley(scene));

		scene.missilesManager.startAtMissiles = 20;
		Assert.Single(NextVolley(scene));
	}

	[Fact]
	public void TheDelayToTheNextVolleyIsKeptWithinSpawnTimeRange()
	{
		GameScene scene = Waves(s => s.singleSpawner);
		// The delay already under way when the range changes still ends by about 6 s; after that
		// the 1–2 s range applies, and the third volley lands in the last 0.2 s checked.
		scene.missilesManager.spawnTimeRange = new FloatRange(5f, 6f);
		Engine.Run(5.9f);
		Assert.Equal(1, scene.gameState.NumMissilesSpawned);
		scene.missilesManager.spawnTimeRange = new FloatRange(1f, 2f);
		Engine.Run(0.2f);
		Assert.Equal(2, scene.gameState.NumMissilesSpawned);
		Engine.Run(1.8f);
		Assert.Equal(2, scene.gameState.NumMissilesSpawned);
		Engine.Run(0.2f);
		Assert.Equal(3, scene.gameState.NumMissilesSpawned);
	}

	[Fact]
	public void EachSpawnerPlacesItsVolleyAroundThePlayer()
	{
		GameScene scene = Waves(s => s.singleSpawner);
		// The single missile must appear 76–94 units from the player and above it.
		Missile single = Assert.Single(NextVolley(scene));
		Vector3 offset = single.transform.position - scene.player.transform.position;
		Assert.InRange(offset.magnitude, 76f, 94f);
		Assert.True(offset.y > 0f);

		scene = Waves(s => s.missileSingleSpawner);
		// Each startAtMissiles value lets the spawner under test run; four missiles are expected
		// except from the round spawner's five.
		scene.missilesManager.startAtMissiles = 12;
		List<Missile> volley = NextVolley(scene);
		Assert.Equal(4, volley.Count);
		foreach (Missile missile in volley) {
			Assert.InRange((missile.transform.position - scene.player.transform.position).magnitude, 66f, 84f);
		}

		scene = Waves(s => s.missileSwarmSpawner);
		scene.missilesManager.startAtMissiles = 15;
		volley = NextVolley(scene, 0);
		Assert.Equal(4, volley.Count);
		foreach (Missile missile in volley) {
			// Two points within a circle of radius spawnRadius.max are at most twice that apart,
			// so this keeps the swarm inside one circle.
			Assert.InRange((missile.transform.position - volley[0].transform.position).magnitude, 0f, 2f * scene.missileSwarmSpawner.spawnRadius.max);
		}

		scene = Waves(s => s.missileLineSpawner);
		scene.missilesManager.startAtMissiles = 6;
		scene.missileLineSpawner.spawnDelay = 0f;
		volley = NextVolley(scene);
		Assert.Equal(4, volley.Count);
		for (int i = 1; i < volley.Count; i++) {
			// Line missiles follow one another 4 to 6 units apart in spawn order.
			Assert.InRange((volley[i].transform.position - volley[i - 1].transform.position).magnitude, 4f, 6f);
		}

		scene = Waves(s => s.missileRoundSpawner);
		scene.missilesManager.startAtMissiles = 6;
		scene.missileRoundSpawner.spawnDelay = 0f;
		volley = NextVolley(scene);
		// The round volley is measured from a point 12 units below the player.
		Vector3 origin = scene.player.transform.position + new Vector3(0f, -12f, 0f);
		Assert.Equal(5, volley.Count);
		List<float> angles = new List<float>();
		foreach (Missile missile in volley) {
			Vector3 fromOrigin = missile.transform.position - origin;
			// Repeat(angle + 90, 360) - 90 maps each angle into -90..270, so a fan crossing ±180
			// sorts without a wrap; e.g. -170 becomes 190.
			angles.Add(Mathf.Repeat(Mathf.Atan2(fromOrigin.y, fromOrigin.x) * Mathf.Rad2Deg + 90f, 360f) - 90f);
		}
		angles.Sort();
		for (int i = 1; i < angles.Count; i++) {
			// Neighbours 40–50 degrees apart make the five missiles span about 180 degrees.
			Assert.InRange(angles[i] - angles[i - 1], 40f, 50f);
		}
	}

	[Fact]
	public void MissilesThatHitEachOtherGiveOneBonusAPairWhileRunning()
	{
		GameScene scene = Waves(s => s.missileRoundSpawner);
		scene.missilesManager.startAtMissiles = 6;
		scene.missileRoundSpawner.spawnDelay = 0f;
		List<Missile> volley = NextVolley(scene);
		int active = scene.gameState.ActiveMissiles;

		// A missile pair that collides must both go inactive, drop ActiveMissiles by 2 and add one
		// 20-point bonus, shown as both missile score and recent bonus.
		Play.Hit(volley[0], volley[1].gameObject);
		Assert.False(volley[0].gameObject.activeSelf);
		Assert.False(volley[1].gameObject.activeSelf);
		Assert.Equal(active - 2, scene.gameState.ActiveMissiles);
		Assert.Equal(20, scene.gameState.AdditionalMissilesScore);
		Assert.Equal(20, scene.gameState.RecentBonusScore);

		scene.player.GetComponent<Collider2D>().enabled = true;
		Play.Hit(volley[2], scene.player.gameObject);
		Assert.Equal(GameState.States.Ended, scene.gameState.State);
		// After the round Ends, the remaining missiles' target lies 80–90 units from the player at
		// 30–150 degrees, above it, and a further pair collision adds no score.
		Vector3 away = volley[3].target.position - scene.player.transform.position;
		Assert.InRange(away.magnitude, 80f, 90f);
		Assert.InRange(Mathf.Atan2(away.y, away.x) * Mathf.Rad2Deg, 30f, 150f);
		Play.Hit(volley[3], volley[4].gameObject);
		Assert.False(volley[4].gameObject.activeSelf);
		Assert.Equal(20, scene.gameState.AdditionalMissilesScore);
	}
}
