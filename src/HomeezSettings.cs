/*
 * Per-character tuning asset created from the Assets menu; Homeez.localStart starts health at
 * healthMax.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Home Settings", menuName = "Homeez Scriptables/Home Settings", order = 1)]
public class HomeezSettings : ScriptableObject
{
    public float healthMax = 5.0f;
    public float attackMin = 1.0f;
    public float attackMax = 3.0f;
    public float bigAttackMod = 2.0f;
    public float blockValue = 3.0f;

}
