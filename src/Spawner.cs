using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns copies of enemyClass in batches while a player is within radius and both the population
/// and total limits allow it.
/// </summary>
public class Spawner : MonoBehaviour {

    private Transform tform;

    private bool spawnerRunning;
    public AI enemyClass;
    public EnemySettings baddySettings;
    
    // Settings for the spawner
    public SpawnerSettings settings;


    public int totalBaddiesSpawned;

    private int currentPopulation;


    // Use this for initialization
    void Start() {
        tform = this.GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update() {
        // Enable the spawner if we are in range
        if (this.canKeepSpawning() && PlayerManager.pm.checkIfPlayerNear(tform, this.settings.radius)) {
            if (!spawnerRunning) {
                enableSpawner();
            }
        }
        // Otherwise, disable the spawner
        else {
            this.disableSpawner();
        }
    }

    /// <summary>
    /// Check to see if we are below the population limit and if we are below the max amount of spawns allowed
    /// </summary>
    /// <returns></returns>
    private bool canKeepSpawning() {
        // A totalSpawnLimit of 0 means no cap on the total.
        return (currentPopulation < this.settings.populationLimit && (this.settings.totalSpawnLimit == 0 || this.totalBaddiesSpawned < this.settings.totalSpawnLimit));
    }

    /// <summary>
    /// Start the enemy spawning!
    /// </summary>
    private void enableSpawner() {
        this.spawnerRunning = true;
        StartCoroutine(releaseTheBaddies());
    }

    /// <summary>
    /// And now it's time to get some coffee.
    /// </summary>
    private void disableSpawner() {
        this.spawnerRunning = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// Get the amount of baddies to spawn based on the settings and other variables
    /// </summary>
    /// <returns>The amount of enemies to spawn</returns>
    private int getSpawnAmount() {
        int[] minVals;
        int[] maxVals;

        // With min 1, max 3, populationLimit 3, one alive, totalSpawnLimit 5 and four spawned,
        // popAvail is 2 and spawnAvail is 1, so min and max are both 1.
        int popAvail = this.settings.populationLimit - this.currentPopulation;

        if (this.settings.totalSpawnLimit == 0) {
            minVals = new int[] { this.settings.minSpawn, popAvail };
            maxVals = new int[] { this.settings.maxSpawn, popAvail };
        }
        else {
            int spawnAvail = this.settings.totalSpawnLimit - this.totalBaddiesSpawned;
            minVals = new int[] { this.settings.minSpawn, popAvail, spawnAvail };
            maxVals = new int[] { this.settings.maxSpawn, popAvail, spawnAvail };
        }

        int min = Mathf.Min(minVals);
        int max = Mathf.Min(maxVals);

        // The int Random.Range excludes its upper bound, hence the +1. Both bounds are capped by
        // the same values, so min stays at or below max when minSpawn is at or below maxSpawn.
        return Random.Range(min, max + 1);
    }

    /// <summary>
    /// Create enemies based on the spawn rate specified. 
    /// </summary>
    IEnumerator releaseTheBaddies() {

        while (spawnerRunning) {
            int spawnAmt = this.getSpawnAmount();

            for (int i = 0; i < spawnAmt; ++i) {
                this.spawnBaddy();
            }

            // Spawns a batch first, then waits. getSpawnAmount keeps each batch within the
            // remaining limits.
            yield return new WaitForSeconds(settings.spawnDelay);
        }
    }

    private void spawnBaddy() {
        AI baddy = Instantiate(this.enemyClass, this.tform.position, this.tform.rotation);

        // Assigned right after Instantiate, which is before the clone's Start reads config.
        baddy.config = this.baddySettings;
        baddy.spawnDaddy = this;

        this.currentPopulation++;
        this.totalBaddiesSpawned++;
        
    }

    /// <summary>
    /// Called by AIDeadState when an enemy it spawned dies.
    /// </summary>
    public void decreasePopulation() {
        this.currentPopulation--;
    }
}
