/*
 * Spawns clouds, planes and rockets, balloons and special balloons at the screen edges while a
 * game runs. Start subscribes to the game start, tutorial end and game end events and sorts each
 * spawnable list by spawnProbability. StartGame launches one loop per category plus
 * SpawnerUpdateRoutine, which copies the current phase's caps and wait times into fields every
 * frame. Each category loop checks its cap, rolls for an entry and hands it to Spawn, which picks
 * an entry edge and a target on the opposite edge. EndGame clears the static spawning flag, so
 * each category loop exits after its current wait.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// One difficulty stage: once game time passes startTime, these caps limit how many of each kind
/// may be alive and the wait times set the seconds between spawn attempts.
/// </summary>
[System.Serializable]
public class SpawnPhase
{
    public int startTime;
    public int maxRocketsPlanes;
    public int rocketsPlanesWaitTime;
    public int maxLoons;
    public int loonsWaitTime;
    public int maxClouds;
    public int cloudsWaitTime;
    public int maxSpecialLoons;
    public int specialLoonsWaitTime;
}

public class ObstacleSpawner : MonoBehaviour
{
    public delegate void ObstacleSpawnerEvent();
    public static event ObstacleSpawnerEvent e_SpecialPhase;

    public Spawnable[] clouds;
    public Spawnable[] planesRockets;
    public Spawnable[] loons;
    public Spawnable[] specialLoons;
    /// <summary>
    /// Extra distance added beyond the screen edge at both the start and the target, so obstacles
    /// appear and leave outside the view.
    /// </summary>
    public float boundsSpawnBuffer;

    public SpawnPhase[] spawnPhases;
    private SpawnPhase currentSpawnPhase;


    private float planesRocketsWaitTime;
    private float cloudWaitTime;
    private float loonsWaitTime;
    private float specialLoonWaitTime;

    private int maxSpecialLoons;
    private int maxRocketsPlanes;
    private int maxClouds;
    private int maxLoons;

    private int spawnPhaseIndex = 0;

    /// <summary>
    /// Every category loop tests this flag; clearing it ends them.
    /// </summary>
    public static bool spawning = false;

    IEnumerator SpecialLoonsRoutineInstance = null;

    void Awake()
    {
        
    }
	// Use this for initialization
	void Start () 
    {
        GameController.e_StartGame += StartGame;
        GameController.e_EndGame += EndGame;
        GameController.e_EndTutorial += StartGame;

        // Sorting ascending matters because the roll loops treat spawnProbability as a cumulative
        // upper bound, so the entries must rise in order for their ranges to line up without gaps.
        clouds = clouds.OrderBy(o => o.spawnProbability).ToArray();
        loons = loons.OrderBy(o => o.spawnProbability).ToArray();
        planesRockets = planesRockets.OrderBy(o => o.spawnProbability).ToArray();
        specialLoons = specialLoons.OrderBy(o => o.spawnProbability).ToArray();
        foreach (Spawnable o in clouds)
        {
            o.Init();
        }

        foreach (Spawnable o in planesRockets)
        {
            o.Init();
        }

        foreach (Spawnable o in loons)
        {
            o.Init();
        }

        foreach (Spawnable o in specialLoons)
        {
            o.Init();
        }
	}

    IEnumerator SpawnerUpdateRoutine()
    {
        while (true)
        {
            // Advances at most one phase per frame, and only once game time has passed the next
            // phase's startTime; the last phase is kept for the rest of the game.
            if (spawnPhaseIndex < spawnPhases.Length - 1)
            {
                if (Stats.instance.GetCurrentGameTime() > spawnPhases[spawnPhaseIndex + 1].startTime)
                    spawnPhaseIndex++;
            }
            currentSpawnPhase = spawnPhases[spawnPhaseIndex < spawnPhases.Length ? spawnPhaseIndex : spawnPhases.Length - 1];

            // Phase values are copied every frame, so a wait already in progress keeps its old
            // length and a new phase's timing applies from the next attempt.
            maxRocketsPlanes = currentSpawnPhase.maxRocketsPlanes;
            planesRocketsWaitTime = currentSpawnPhase.rocketsPlanesWaitTime;

            maxLoons = currentSpawnPhase.maxLoons;
            loonsWaitTime = currentSpawnPhase.loonsWaitTime;

            maxClouds = currentSpawnPhase.maxClouds;
            cloudWaitTime = currentSpawnPhase.cloudsWaitTime;

            maxSpecialLoons = currentSpawnPhase.maxSpecialLoons;
            specialLoonWaitTime = currentSpawnPhase.specialLoonsWaitTime;
            yield return null;
        }
    }

    IEnumerator PlanesRocketsRoutine()//Rockets
    {
        while (spawning)
        {
            // Planes and rockets share one cap, counted from both of their lists.
            if (Plane.Count + Rocket.Count < maxRocketsPlanes)
            {
                //allocate probabilities of spawning per obstacle
                int rand = Random.Range(0, 100);
                Spawnable spawn = null;
                int higherLimit = 0;
                for (int i = 0; i < planesRockets.Length; i++)
                {
                    int lowerLimit = higherLimit;
                    higherLimit = planesRockets[i].spawnProbability;
                    if (rand >= lowerLimit && rand < higherLimit)
                        spawn = planesRockets[i];
                }
                if (spawn != null)
                    Spawn(spawn);
            }

            // The wait runs whether or not anything spawned, so attempts come at a steady pace
            // within a phase.
            yield return new WaitForSeconds(planesRocketsWaitTime);
        }
    }

    IEnumerator SpecialLoonsRoutine()
    {
        while (spawning)
        {
            // Special and regular balloons both count against Balloon.Count, each checked against
            // its own cap.
            if (Balloon.Count < maxSpecialLoons)
            {
                //allocate probabilities of spawning per obstacle
                int rand = Random.Range(0, 100);
                Spawnable spawn = null;
                int higherLimit = 0;
                for (int i = 0; i < specialLoons.Length; i++)
                {
                    int lowerLimit = higherLimit;
                    higherLimit = specialLoons[i].spawnProbability;
                    if (rand >= lowerLimit && rand < higherLimit)
                        spawn = specialLoons[i];
                }
                if (spawn != null)
                    Spawn(spawn);
            }

            yield return new WaitForSeconds(specialLoonWaitTime);
        }
    }
    
    IEnumerator LoonsRoutine()
    {
        while (spawning)
        {
            if (Balloon.Count < maxLoons)
            {
                //allocate probabilities of spawning per obstacle
                int rand = Random.Range(0, 100);
                Spawnable spawn = null;
                int higherLimit = 0;
                for (int i = 0; i < loons.Length; i++)
                {
                    int lowerLimit = higherLimit;
                    higherLimit = loons[i].spawnProbability;
                    if (rand >= lowerLimit && rand < higherLimit)
                        spawn = loons[i];
                }
                if (spawn != null)
                    Spawn(spawn);
            }

            yield return new WaitForSeconds(loonsWaitTime);
        }
    }

    void StartGame()
    {
        // Every new game, including one started by the tutorial ending, begins again from the
        // first phase.
        spawnPhaseIndex = 0;
        spawning = true;
        StartCoroutine(CloudRoutine());
        StartCoroutine(PlanesRocketsRoutine());
        StartCoroutine(LoonsRoutine());
        SpecialLoonsRoutineInstance = SpecialLoonsRoutine();
        // A reference to the running special balloon loop is kept in SpecialLoonsRoutineInstance.
        StartCoroutine(SpecialLoonsRoutineInstance);
        
        ComboSystem.instance.specialPhaseCoins = 3;
        StartCoroutine(SpawnerUpdateRoutine());
    }

    void EndGame()
    {
        // Only the flag changes; each loop sees it once its current WaitForSeconds ends.
        spawning = false;

    }

    IEnumerator CloudRoutine()
    {
        while (spawning)
        {
            if (CloudObstacle.Count < maxClouds)
            {
                //allocate probabilities of spawning per obstacle
                int rand = Random.Range(0, 100);
                Spawnable spawn = null;
                int higherLimit = 0;
                for (int i = 0; i < clouds.Length; i++)
                {
                    int lowerLimit = higherLimit;
                    higherLimit = clouds[i].spawnProbability;
                    if (rand >= lowerLimit && rand < higherLimit)
                        spawn = clouds[i];
                }
                if (spawn != null)
                    Spawn(spawn);
            }
			yield return new WaitForSeconds(cloudWaitTime);
        }
    }

    void Spawn(Spawnable spawn)
    {
        // Nothing is placed while the cube is Inactive, although the loops keep rolling.
        if (CubeController.CurrentState != CubeController.State.Inactive)
        {
            // The spawnable chooses the entry edge, and the target is then drawn from the opposite
            // edge.
            Spawnable.Edge randEdge = spawn.GetRandom();
            Vector3 randomSpawn = Spawnable.GetRandomOnEdge(randEdge);
            Vector3 targetDestination = Vector3.zero;     


            //Determine target on side decided by spawn point
            switch (randEdge)
            {
                // The start is pushed outward by boundsSpawnBuffer plus sourceMod and the target
                // past the opposite edge by boundsSpawnBuffer plus targetMod; goesStraight copies
                // the shared coordinate so the path runs straight across. From the left with
                // buffer 1, sourceMod 0.5 and targetMod 0.5, the start sits 1.5 left of the left
                // edge and the target 1.5 right of the right edge.
                case Spawnable.Edge.top:
                    targetDestination = Spawnable.GetRandomOnEdge(Spawnable.Edge.bottom);
                    if (spawn.goesStraight)
                        targetDestination.x = randomSpawn.x;
                    ///add buffer
                    randomSpawn += new Vector3(0f, boundsSpawnBuffer + spawn.sourceMod, 0f);
                    targetDestination += new Vector3(0f, -boundsSpawnBuffer - spawn.targetMod, 0f);
                    break; 
                case Spawnable.Edge.right:
                    targetDestination = Spawnable.GetRandomOnEdge(Spawnable.Edge.left);
                    if (spawn.goesStraight)
                        targetDestination.y = randomSpawn.y;
                    ///add buffer
                    randomSpawn += new Vector3(boundsSpawnBuffer + spawn.sourceMod, 0f, 0f);
                    targetDestination += new Vector3(-boundsSpawnBuffer - spawn.targetMod, 0f, 0f);
                    break;
                case Spawnable.Edge.bottom:
                    targetDestination = Spawnable.GetRandomOnEdge(Spawnable.Edge.top);
                    if (spawn.goesStraight)
                        targetDestination.x = randomSpawn.x;
                    ///add buffer
                    randomSpawn += new Vector3(0f, -boundsSpawnBuffer - spawn.sourceMod, 0f);
                    targetDestination += new Vector3(0f, boundsSpawnBuffer + spawn.targetMod, 0f);
                    break;
                case Spawnable.Edge.left:
                    targetDestination = Spawnable.GetRandomOnEdge(Spawnable.Edge.right);
                    if (spawn.goesStraight)
                        targetDestination.y = randomSpawn.y;
                    ///add buffer
                    randomSpawn += new Vector3(-boundsSpawnBuffer - spawn.sourceMod, 0f, 0f);
                    targetDestination += new Vector3(boundsSpawnBuffer + spawn.targetMod, 0f, 0f);
                    break;
            }
            // Both ends take the spawnable's zPos, so the obstacle keeps a fixed depth while it
            // moves.
            targetDestination = new Vector3(targetDestination.x, targetDestination.y, spawn.zPos);
            randomSpawn = new Vector3(randomSpawn.x, randomSpawn.y, spawn.zPos);
            // One of the entry's prefabs is chosen uniformly, and it must carry an
            // ObstacleController for the next line to work.
            GameObject spawnedObject = spawn.prefab[Random.Range(0, spawn.prefab.Length)].Spawn(randomSpawn, Quaternion.identity);
            spawnedObject.GetComponent<ObstacleController>().SetTarget(targetDestination);
        }
    }
}
