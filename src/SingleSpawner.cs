/*
 * Spawns a single missile per volley from a randomly chosen pool and reports finished immediately.
 */
using UnityEngine;

public class SingleSpawner : MissileSpawner
{
    public ObjectPool[] missilePools;

    internal override void Spawn(int numSpawns, MissilesManager manager, Transform playerTransform)
    {
        // The integer Random.Range excludes its upper bound, so any pool index from 0 to Length -
        // 1 can be chosen.
        SpawnMissile(missilePools[UnityEngine.Random.Range(0, missilePools.Length)], manager, playerTransform);
        manager.SpawningFinished();
    }

    internal override void Cancel()
    {
        //Do nothing
    }
}
