/*
 * Serializable record holding the last claim time as a string and two daily-reward counters.
 */
using UnityEngine;

[System.Serializable]

public struct DailyRewardStruct
{
    public string lastRewardClaimedTime;
    public int rewardsInRow;
    public int daysRewarded;
}
