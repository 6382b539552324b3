/*
 * Adds AI tuning to the shared settings; AI.localStart draws health between healthMin and
 * healthMax and raises success odds by failBonus after each failed roll.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy Settings", menuName = "Homeez Scriptables/Enemy Settings", order = 2)]
public class EnemySettings : HomeezSettings
{
    public float baseSuccess;
    public float healthMin = 2.0f;
    public float failBonus = 0.01f;
    public float passiveActionThresh = 0.33f;
    public float actionRange = 5.0f;

}
