/*
 * Base class for every missile spawner. MissilesManager weighs spawners with GetProbability, calls
 * Spawn with the volley count and a target, and calls Cancel when spawning stops. Spawners report
 * each missile through MissileSpawned and must end with the manager's SpawningFinished, because
 * that call schedules the next volley.
 */
using System;
using UnityEngine;

[System.Serializable]
public abstract class MissileSpawner : MonoBehaviour
{
    public float probability = 1.0f;
    internal abstract void Spawn(int numSpawns, MissilesManager manager, Transform playerTransform);
    internal abstract void Cancel();

    /// <summary>
    /// A negative max means there is no upper bound on the volley count.
    /// </summary>
    public IntRange activeAtMissiles = new IntRange(0, -1);
    public bool repeatable = true;
    protected GameParamsProvider paramsProvider;

    virtual protected void Start()
    {
        // paramsProvider stays null until Start runs, so spawning must not happen before then.
        this.paramsProvider = GameParamsProvider.instance;
    }

    internal virtual float GetProbability(int numSpawns)
    {
        // For example, with min 5 and max -1, a count of 4 gives 0 and a count of 5 or more gives
        // probability. With max 8, any count above 8 gives 0 again.
        if (activeAtMissiles.max < 0)
        {
            return numSpawns >= activeAtMissiles.min ? probability : 0;
        }
        else
        {
            return numSpawns >= activeAtMissiles.min && numSpawns <= activeAtMissiles.max ? probability : 0;
        }
    }

    virtual protected Missile SpawnMissile(ObjectPool missilePool, MissilesManager manager, Transform playerTransform)
    {
        GameObject missile = missilePool.Obtain();
        float spawnAngle = SpawnUtils.RandomizePosition(missile.transform, playerTransform.position,
            manager.spawnDistance * paramsProvider.Params.missilesDistanceMultiplier,
            manager.spawnAngle);
        missile.SetActive(true);
        Missile missileScript = missile.GetComponent<Missile>();
        missileScript.Reset(playerTransform);
        missileScript.SetAngle(spawnAngle * Mathf.Deg2Rad - Mathf.PI);
        manager.MissileSpawned(missileScript);
        return missileScript;
    }
}
