/*
 * Drives missile volleys as a singleton. StartSpawning schedules SpawnMissile with Invoke, and
 * SpawnMissile picks one spawner by weighted random choice and starts it. The spawner registers
 * each missile through MissileSpawned and finally calls SpawningFinished, which schedules the next
 * SpawnMissile, so volleys chain until StopSpawning or Reset cancels them. The tracked missiles
 * list is shared with the targeting methods so that all live missiles can be retargeted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissilesManager : MonoBehaviour
{
    public static MissilesManager instance;
    public bool spawnMissiles = true;

    public int startAtMissiles = 0;

    public float firstSpawnDelay = 1.0f;
    public FloatRange spawnTimeRange = new FloatRange(7.0f, 10.0f);
    public Function.Parameters spawnFunction;
    public FloatRange spawnDistance = new FloatRange(80.0f, 90.0f);
    public FloatRange spawnAngle = new FloatRange(30.0f, 150.0f);
    /// <summary>
    /// This range is read by MissileRoundSpawner to spread its fan.
    /// </summary>
    public FloatRange broadSpawnAngle = new FloatRange(0, 180f);
    public MissileSpawner[] spawners;

    private GameParamsProvider paramsProvider;
    private Function spawnDelay;
    private List<Missile> missiles;
    private GameObject randomTarget;

    private GameController gameController;
    private GameState gameState;
    private MissileSpawner currentSpawner;
    private Transform otherTarget;
    /// <summary>
    /// When the last spawner picked was not repeatable, only repeatable spawners are eligible next,
    /// so a non-repeatable spawner never runs twice in a row.
    /// </summary>
    private bool previousSpawnerRepeatable = true;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
        this.paramsProvider = GameParamsProvider.instance;
        missiles = new List<Missile>();
        // This empty object serves as a movable target for SetRandomTarget.
        randomTarget = new GameObject();
        spawnDelay = Function.GetFunction(spawnFunction);
    }

    // Use this for initialization
    void Start()
    {
        gameController = GameController.instance;
        gameState = GameState.instance;
    }

    public void Reset()
    {
        // Cancels the pending volley and removes every tracked missile.
        CancelInvoke("SpawnMissile");
        foreach(Missile m in missiles)
        {
            m.Remove();
        }
        missiles.Clear();
    }
    public void StartSpawning()
    {
        if (spawnMissiles)
            Invoke("SpawnMissile", firstSpawnDelay * paramsProvider.Params.delayMultiplier);
    }

    public void StopSpawning()
    {
        // Both the pending Invoke and any spawner still running a coroutine are stopped, so no
        // further SpawningFinished call can reschedule spawning.
        CancelInvoke("SpawnMissile");
        if (currentSpawner != null)
        {
            currentSpawner.Cancel();
            currentSpawner = null;
        }
    }

    public void MissileDestroyed(Missile missile)
    {
        missiles.Remove(missile);
    }

    private void SpawnMissile()
    {
        // This is a weighted choice. For example, eligible weights 1, 0 and 3 sum to 4, and a roll
        // of 2.5 makes the running totals 1, 1 and 4, so the third spawner is picked. A spawner
        // with zero weight can never push the total past the roll.
        float probabilitySum = 0;
        foreach (MissileSpawner spawner in spawners)
        {
            if (spawner.isActiveAndEnabled && (previousSpawnerRepeatable || spawner.repeatable))
            {
                probabilitySum += spawner.GetProbability(gameState.NumMissilesSpawned + startAtMissiles);
            }
        }
        float rand = UnityEngine.Random.Range(0, probabilitySum);
        float probabilityCounter = 0;
        bool spawned = false;

        for (int counter = 0; counter < spawners.Length; counter++)
        {
            MissileSpawner spawner = spawners[counter];
            if (spawner.isActiveAndEnabled && (previousSpawnerRepeatable || spawner.repeatable))
            {
                probabilityCounter += spawner.GetProbability(gameState.NumMissilesSpawned + startAtMissiles);
                if (probabilityCounter > rand)
                {
                    // An override target set by SetTarget takes precedence over the player.
                    Transform target = (otherTarget != null ? otherTarget : gameController.player.transform);
                    currentSpawner = spawner;
                    previousSpawnerRepeatable = currentSpawner.repeatable;
                    currentSpawner.Spawn(gameState.NumMissilesSpawned + startAtMissiles, this, target);
                    spawned = true;
                    break;
                }
            }
        }
        // The volley is counted even when no spawner was picked.
        gameState.MissilesVollySpawned();
        // With no spawner picked, nothing calls SpawningFinished, so the next volley is scheduled here.
        if (!spawned)
            SpawningFinished();
    }

    internal void MissileSpawned(Missile missileScript)
    {
        gameState.MissileSpawned();
        missiles.Add(missileScript);
    }

    internal void SpawningFinished()
    {
        currentSpawner = null;
        //Grouping spawning is over. Calculate delay for next one
        float delay = spawnDelay.Value(gameState.ActiveMissiles + startAtMissiles) * paramsProvider.Params.delayMultiplier;
        delay = Mathf.Clamp(delay, spawnTimeRange.min * paramsProvider.Params.delayMultiplier, spawnTimeRange.max * paramsProvider.Params.delayMultiplier);

        Invoke("SpawnMissile", delay);
    }

    public void ResetTarget()
    {
        otherTarget = null;
        foreach (Missile m in missiles)
        {
            m.target = gameController.player.transform;
        }
    }

    public void SetTarget(Transform target)
    {
        otherTarget = target;
        foreach (Missile m in missiles)
        {
            m.target = target.transform;
        }
    }
    public void SetRandomTarget()
    {
        // Moves the shared target object and points every live missile at it. otherTarget is left
        // as it was, so newly spawned missiles still go to otherTarget or the player.
        SpawnUtils.RandomizePosition(randomTarget.transform, gameController.player.transform.position,
            spawnDistance * paramsProvider.Params.missilesDistanceMultiplier,
            spawnAngle);
        foreach (Missile m in missiles)
        {
            m.target = randomTarget.transform;
        }
    }

    /// <summary>
    /// This returns the live list itself, so callers see later changes and can modify it.
    /// </summary>
    public List<Missile> Missiles
    {
        get
        {
            return missiles;
        }
    }
}
