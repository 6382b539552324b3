/*
 * Spawner tuning: a totalSpawnLimit of 0 means no total limit, and each batch is capped by the
 * room left under populationLimit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Spawner Settings", menuName = "Homeez Scriptables/Spawner Settings", order = 3)]
public class SpawnerSettings : ScriptableObject
{

    public int minSpawn = 1;
    public int maxSpawn = 3;
    public float radius = 10.0f;
    public float spawnDelay = 5.0f;
    public int totalSpawnLimit = 5;
    public int populationLimit = 3;

}
