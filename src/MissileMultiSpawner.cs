/*
 * Spawns numMissiles missiles one after another from a coroutine, with a scaled delay between
 * them. Each missile goes through the base SpawnMissile, so each gets its own random position and
 * angle. The manager is told SpawningFinished after the last one, unless Cancel stops the
 * coroutine first.
 */
using System.Collections;
using UnityEngine;

public class MissileMultiSpawner : MissileSpawner
{
    public float spawnDelay = 0.5f;
    public int numMissiles = 1;
    public ObjectPool missilesPool;
    private MissilesManager manager;
    private Transform playerTransform;

    private int spawnedMissiles;


    internal override void Spawn(int numMissiles, MissilesManager manager, Transform playerTransform)
    {
        this.manager = manager;
        this.playerTransform = playerTransform;
        spawnedMissiles = 0;
        StartCoroutine("SpawnMissiles");
    }

    internal override void Cancel()
    {
        StopCoroutine("SpawnMissiles");
        this.manager = null;
        this.playerTransform = null;
    }

    IEnumerator SpawnMissiles()
    {
        // The count comes from the inspector field numMissiles, which the Spawn parameter of the
        // same name hides only inside Spawn.
        while (spawnedMissiles < numMissiles)
        {
            SpawnMissile(missilesPool, manager, playerTransform);
            spawnedMissiles++;
            yield return new WaitForSeconds(spawnDelay * paramsProvider.Params.delayMultiplier);
        }
        manager.SpawningFinished();
        this.manager = null;
        this.playerTransform = null;
        yield return null;
    }
}
