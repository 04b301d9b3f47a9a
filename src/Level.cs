using UnityEngine;

/// <summary>
/// One level of LevelManager.levels: its scene, unlock costs, tasks, timer and rewards.
/// </summary>
[System.Serializable]
public class Level
{
    /// <summary>
    /// Name of the level's scene.
    /// </summary>
    public string name;
    public bool unlocked;
    public bool freeplay;
    public DayNightTime dayTime;
    public LevelTask[] tasks;
    public float levelTime;
    /// <summary>
    /// The timer is hidden and the level ends as soon as its tasks are done.
    /// </summary>
    public bool simplifiedNoEnemyTimer;
    public int unlockStarsCost;
    public int unlockCost;
    public int freeplayCost;
    public int enemiesTaskReward;
    public int enemiesTaskRewardHM1;
    public int enemiesTaskRewardHM2;
    public int allTasksReward;
    public int allTasksRewardHM1;
    public int allTasksRewardHM2;
}
