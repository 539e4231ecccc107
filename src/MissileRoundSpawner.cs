/*
 * Fans missiles evenly across the manager's broadSpawnAngle range, one per coroutine tick,
 * sweeping from one end of the range to the other. Spawn picks a random sweep direction and stores
 * the volley count. The coroutine calls the overridden SpawnMissile for each missile and then
 * calls the manager's SpawningFinished.
 */
using System;
using System.Collections;
using UnityEngine;

public class MissileRoundSpawner : MissileSpawner
{
    public float spawnDelay = 0.5f;
    public int numMissiles = 1;
    public ObjectPool missilesPool;
    private MissilesManager manager;
    private Transform playerTransform;

    private int spawnedMissiles;
    private bool direction;
    private int numSpawns;

    internal override void Spawn(int numSpawns, MissilesManager manager, Transform playerTransform)
    {
        this.manager = manager;
        this.playerTransform = playerTransform;
        this.numSpawns = numSpawns;
        spawnedMissiles = 0;
        // A coin flip chooses the sweep direction: when true, the angles run from max down to min.
        direction = UnityEngine.Random.Range(0f, 1f) < 0.5f;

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

    override protected Missile SpawnMissile(ObjectPool missilePool, MissilesManager manager, Transform playerTransform)
    {
        GameObject missile = missilePool.Obtain();
        FloatRange spawnAngleRange = manager.broadSpawnAngle;
        float spawnAngle;
        if (numMissiles > 1)
        {
            // The angles are spread linearly over the range by index. For example, with a range of
            // 0 to 180 and 5 missiles they are 0, 45, 90, 135 and 180. Mirroring by max + min -
            // angle reverses the order to 180, 135 and so on.
            spawnAngle = spawnAngleRange.min + (spawnAngleRange.max - spawnAngleRange.min) * spawnedMissiles / (numMissiles - 1);
            if (direction)
            {
                spawnAngle = spawnAngleRange.max + spawnAngleRange.min - spawnAngle;
            }
        }
        else
        {
            // A single missile goes to the middle of the range, which is 90 for 0 to 180.
            spawnAngle = spawnAngleRange.min + (spawnAngleRange.max - spawnAngleRange.min) * 0.5f;
        }

        // The centre is lowered by 2 units per volley count, capped at 10 volleys. For example, a
        // count of 3 lowers it by 6, and any count of 10 or more lowers it by 20.
        Vector3 origin = new Vector3(playerTransform.position.x, playerTransform.position.y - Mathf.Min(numSpawns, 10) * 2, playerTransform.position.z);
        SpawnUtils.RandomizePosition(missile.transform, origin,
            manager.spawnDistance * paramsProvider.Params.missilesDistanceMultiplier,
            spawnAngle);

        missile.SetActive(true);
        Missile missileScript = missile.GetComponent<Missile>();
        missileScript.Reset(playerTransform);
        missileScript.SetAngle(spawnAngle * Mathf.Deg2Rad - Mathf.PI);
        manager.MissileSpawned(missileScript);
        return missileScript;
    }
}
