/*
 * Spawns a whole batch of missiles at once inside Spawn and reports SpawningFinished straight
 * away, so nothing is left running for Cancel to stop. The batch size comes from a Function of how
 * many volleys past activeAtMissiles.min the game is. Each missile's angle is re-rolled a few
 * times to keep it apart from the earlier ones.
 */
using UnityEngine;

public class MissileSingleSpawner : MissileSpawner
{
    public float minAngleDelta = 10.0f;
    public float spawnDistanceOffset = -10.0f;
    public ObjectPool missilePool;
    public Function.Parameters spawnFunction;
    public float spawnDistancePostMultiplierOffset;
    protected Function missilesToSpawn;
    protected int numSpawns;

    override protected void Start()
    {
        base.Start();
        // The Function is built in Start, so Spawn relies on Start having already run.
        this.missilesToSpawn = Function.GetFunction(spawnFunction);
    }

    internal override void Spawn(int numSpawns, MissilesManager manager, Transform playerTransform)
    {
        this.numSpawns = numSpawns;
        // The input is the volley count measured from activeAtMissiles.min, so the first eligible
        // volley evaluates Value(0). The cast truncates, so a value of 2.9 gives 2 missiles.
        int n = (int)missilesToSpawn.Value(numSpawns - activeAtMissiles.min);
        float[] angles = new float[n];
        for (int current = 0; current < n; current++)
        {
            float angle = SpawnUtils.RandomizeAngle(manager.spawnAngle);
            // After 5 failed re-rolls the last angle is kept even if it is too close to another.
            int retries = 5;
            // Slots not yet filled still hold 0, so an angle within minAngleDelta of 0 is also
            // rejected.
            while (!AngleValid(angle, angles, minAngleDelta) && (retries--) > 0)
            {
                angle = SpawnUtils.RandomizeAngle(manager.spawnAngle);
            }
            angles[current] = angle;
            SpawnMissile(angle, manager, playerTransform);
        }
        manager.SpawningFinished();
    }

    private bool AngleValid(float spawnAngle, float[] spawnAngles, float minDelta)
    {
        for (int i = 0; i < spawnAngles.Length; i++)
        {
            if (Mathf.Abs(spawnAngles[i] - spawnAngle) < minDelta)
            {
                return false;
            }
        }
        return true;
    }

    virtual protected Missile SpawnMissile(float spawnAngle, MissilesManager manager, Transform playerTransform)
    {
        GameObject missile = missilePool.Obtain();
        // The distance is the manager's range shifted by spawnDistanceOffset, scaled by the
        // distance multiplier, then shifted again by spawnDistancePostMultiplierOffset.
        SpawnUtils.RandomizePosition(missile.transform, playerTransform.position,
            (manager.spawnDistance + spawnDistanceOffset) * paramsProvider.Params.missilesDistanceMultiplier + spawnDistancePostMultiplierOffset,
            spawnAngle);
        missile.SetActive(true);
        Missile missileScript = missile.GetComponent<Missile>();
        missileScript.Reset(playerTransform);
        missileScript.SetAngle(spawnAngle * Mathf.Deg2Rad - Mathf.PI);
        manager.MissileSpawned(missileScript);
        return missileScript;
    }

    /// <summary>
    /// Nothing needs stopping here, because Spawn finishes all of its work before it returns.
    /// </summary>
    internal override void Cancel()
    {
        //Do nothing
    }
}
