using UnityEngine;

/// <summary>
/// Place of one enemy; the flags say in which modes and times of day it counts.
/// </summary>
public class EnemySpawnPoint : MonoBehaviour
{
    public bool activeNormal = true;
    public bool activeHM1 = true;
    public bool activeDay = true;
    public bool activeNight = true;
}
