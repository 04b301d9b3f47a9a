/*
 * Defines the categories a level task counts, plus a task with separate counts and rewards for
 * three variants.
 */
using UnityEngine;

[System.Serializable]

public enum LevelTaskType
{
    /// <summary>
    /// UtilityController passes its type to LevelManager.OnCrashed and spawns bonuses only for 敌人.
    /// </summary>
    None, 建筑物, 车辆, 飞机, 船, 卡车, 起重机, 油箱, 敌人, 辐射, 燃气
}
[System.Serializable]
public struct LevelTask
{
    public LevelTaskType type;
    public int count;
    public int countHM1;
    public int countHM2;
    public int reward;
    public int rewardHM1;
    public int rewardHM2;
}
