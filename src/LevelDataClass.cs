/*
 * Static fields shared without an instance: the current level's mode, enemy totals and collected
 * rad.
 */
using UnityEngine;

public static class LevelDataClass
{
    public static LevelModeEnum levelMode;
    public static int enemiesCount;
    public static int enemiesDestroyed;
    public static int radCollected;

}
