/*
 * Replaces the per-angle spawn of MissileSingleSpawner with a cluster. Each chosen angle gives one
 * centre point, and a fan of missiles is placed around that point at random radii. The swarm size
 * comes from a second Function that takes the same volley input as the batch count.
 */
using UnityEngine;

public class MissileSwarmSpawner : MissileSingleSpawner
{
    public FloatRange spawnRadius = new FloatRange(1.0f, 3.0f);
    public FloatRange spawnAngleOffset = new FloatRange(0.0f, 5.0f);
    public Function.Parameters swarmSpawnFunction;
    private Function swarmMissilesToSpawn;

    override protected void Start()
    {
        base.Start();
        this.swarmMissilesToSpawn = Function.GetFunction(swarmSpawnFunction);
    }

    override protected Missile SpawnMissile(float spawnAngle, MissilesManager manager, Transform playerTransform)
    {
        Vector3 startPoint = SpawnUtils.RandomizePosition(playerTransform.position,
            (manager.spawnDistance) * paramsProvider.Params.missilesDistanceMultiplier,
            spawnAngle);

        // This is evaluated again for every angle in the batch, with the same input, so every
        // swarm in a batch has the same size.
        int missiles = (int)swarmMissilesToSpawn.Value(numSpawns - activeAtMissiles.min);
        // The fan covers 180 degrees. For example, 5 missiles are placed 45 degrees apart.
        float angleDiff = 180.0f / (missiles - 1);
        // The fan starts 90 degrees before the spawn angle, shifted by a random offset taken from
        // spawnAngleOffset with a random sign.
        float swarmAngle = spawnAngle - 90.0f + UnityEngine.Random.Range(spawnAngleOffset.min, spawnAngleOffset.max) * (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f ? 1 : -1);
        for (int i = 0; i < missiles; i++)
        {
            Debug.Log("current angle: " + swarmAngle);
            GameObject missile = missilePool.Obtain();
            float radius = UnityEngine.Random.Range(spawnRadius.min, spawnRadius.max);
            float angleRad = swarmAngle * Mathf.Deg2Rad - Mathf.PI;
            // Each missile sits at a random radius from the centre, in the direction of its own
            // fan angle turned by half a circle, and is headed the same way.
            missile.transform.position = startPoint + new Vector3(radius * Mathf.Cos(angleRad),
                radius * Mathf.Sin(angleRad));
            missile.SetActive(true);
            Missile missileScript = missile.GetComponent<Missile>();
            missileScript.Reset(playerTransform);
            missileScript.SetAngle(swarmAngle * Mathf.Deg2Rad - Mathf.PI);
            manager.MissileSpawned(missileScript);

            swarmAngle = swarmAngle + angleDiff;
        }

        // The caller in MissileSingleSpawner ignores the return value, so null is enough here.
        return null;
    }
}
