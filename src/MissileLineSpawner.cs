/*
 * Spawns a straight row of missiles, one per coroutine tick, starting from a single random point
 * near the player and stepping by a fixed offset vector, with every missile given the same
 * heading. Spawn works out the start point, heading angle and step vector, then starts
 * SpawnMissiles. That coroutine calls the overridden SpawnMissile for each missile and finally
 * calls the manager's SpawningFinished. Cancel stops the coroutine before that call, so the
 * manager is not told the row finished.
 */
using System;
using System.Collections;
using UnityEngine;

public class MissileLineSpawner : MissileSpawner
{
    public float spawnDelay = 0.5f;
    public int numMissiles = 1;
    public ObjectPool missilesPool;
    public float distance = 5f;

    private MissilesManager manager;
    private Transform playerTransform;

    private Vector3 spawnPoint;
    private float spawnAngle;
    private Vector3 spawnDistance;

    private int spawnedMissiles;


    internal override void Spawn(int numSpawns, MissilesManager manager, Transform playerTransform)
    {
        this.manager = manager;
        this.playerTransform = playerTransform;

        spawnedMissiles = 0;
        spawnAngle = SpawnUtils.RandomizePosition(out spawnPoint, playerTransform.position,
            manager.spawnDistance * paramsProvider.Params.missilesDistanceMultiplier,
            manager.spawnAngle);
        // Angles within 10 degrees of 90 snap to 90, and the row is laid horizontally and centred
        // on the point. For example, with 3 missiles and distance 5, the start moves 5 to the left
        // with a step of +5 in x, giving offsets -5, 0 and +5.
        if (spawnAngle >= 80 && spawnAngle <= 100)
        {
            spawnAngle = 90;
            if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
            {
                spawnPoint = new Vector3(spawnPoint.x - (numMissiles - 1) * distance * 0.5f, spawnPoint.y, spawnPoint.z);
                spawnDistance = new Vector3(distance, 0, 0);
            }
            else
            {
                spawnPoint = new Vector3(spawnPoint.x + (numMissiles - 1) * distance * 0.5f, spawnPoint.y, spawnPoint.z);
                spawnDistance = new Vector3(-distance, 0, 0);
            }
        }
        else
        {
            // Otherwise the step is perpendicular to the heading, and the row starts at the point
            // instead of being centred. For example, at 30 degrees with distance 5 the step is
            // (2.5, -4.33), and at 150 degrees it is (-2.5, -4.33).
            if (spawnAngle < 80)
            {
                spawnDistance = new Vector3(distance * Mathf.Sin(spawnAngle * Mathf.Deg2Rad),
                    -distance * Mathf.Cos(spawnAngle * Mathf.Deg2Rad), 0);
            }
            else
            {
                spawnDistance = new Vector3(-distance * Mathf.Cos((spawnAngle - 90) * Mathf.Deg2Rad),
                    -distance * Mathf.Sin((spawnAngle - 90) * Mathf.Deg2Rad), 0);
            }
        }

        // The coroutine is started by name so that Cancel can stop it with the same string.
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
        // This is reached only when the row was not cancelled, and it hands scheduling of the next
        // volley back to the manager.
        manager.SpawningFinished();
        this.manager = null;
        this.playerTransform = null;
        yield return null;
    }

    override protected Missile SpawnMissile(ObjectPool missilePool, MissilesManager manager, Transform playerTransform)
    {
        GameObject missile = missilePool.Obtain();
        // spawnedMissiles is still the index of this missile, because the loop increments it after
        // the call, so the first missile sits exactly on spawnPoint.
        missile.transform.position = spawnPoint + spawnDistance * spawnedMissiles;
        missile.SetActive(true);
        Missile missileScript = missile.GetComponent<Missile>();
        missileScript.Reset(playerTransform);
        // The heading is the spawn angle turned by half a circle, and it is shared by every
        // missile in the row.
        missileScript.SetAngle(spawnAngle * Mathf.Deg2Rad - Mathf.PI);
        manager.MissileSpawned(missileScript);
        return missileScript;
    }
}
