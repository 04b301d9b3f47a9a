/*
 * Saved per-level progress: unlock and freeplay flags, star arrays for three variants and matching
 * enemy-star flags.
 */
using UnityEngine;

[System.Serializable]

public struct PersistentLevelData
{
    public bool unlocked;
    public bool freeplay;
    /// <summary>
    /// Arrays default to null in a new struct, so whoever fills this record sets their length.
    /// </summary>
    public bool[] starsEarned;

    public bool[] starsEarnedHM1;

    public bool[] starsEarnedHM2;

    public bool enemyStarEarned;
    public bool enemyStarEarnedHM1;
    public bool enemyStarEarnedHM2;
}
