using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the level jobs rest on: enemy counts, task completion, rewards and stars, rage time, health.
/// </summary>
public class LevelRuleTests : LevelTestBase
{
    /// <summary>
    /// The wave's enemy count comes from the spawn points active in the mode and at the level's time of day (hard 2
    /// counts every point of that time); lights are on only at night.
    /// </summary>
    [Theory]
    [InlineData(3, "LevelStart", 2)]
    [InlineData(3, "LevelStartHard1", 3)]
    [InlineData(3, "LevelStartHard2", 5)]
    [InlineData(2, "LevelStart", 3)]
    [InlineData(2, "LevelStartHard1", 4)]
    [InlineData(2, "LevelStartHard2", 6)]
    public void EnemiesCountByModeAndTimeOfDay(int level, string mode, int enemies)
    {
        Play(level, mode);
        Assert.Equal(level == 2, Shows("Building20", "Lights"));
        Do("wait 30.5");
        Assert.Equal($"击败 {enemies} 敌人!", Shown("TaskText"));
    }

    /// <summary>
    /// Tasks are done at the mode's counts, which Level2 (simplified timer) shows by sending its wave at once: hard 1
    /// not at the normal counts (reached at 16 s) but at its own (27 s), hard 2 not at the hard 1 counts.
    /// </summary>
    [Theory]
    [InlineData("LevelStartHard1", 22, "摧毁 5 建筑物")]
    [InlineData("LevelStartHard1", 28, "击败 4 敌人!")]
    [InlineData("LevelStartHard2", 28, "摧毁 7 建筑物")]
    public void TasksAreDoneAtTheModesCounts(string mode, float seconds, string task)
    {
        Play(2, mode);
        Do("wait " + seconds);
        Assert.Equal(task, Shown("TaskText"));
    }

    /// <summary>
    /// Dying early pays only the tasks done, no bonus, and the collected energy, and saves the coins; the first
    /// level's collect task counts as done (with its star) only in normal mode.
    /// </summary>
    [Theory]
    [InlineData("LevelStart", "关卡完成", 100)]
    [InlineData("LevelStartHard1", "收集 12 辐射", 0)]
    public void FailedTasksPayNothing(string mode, string first, int reward)
    {
        Play(1, mode);
        Do("wait 4.2", "Monster0 DoDamage 100");
        string[] rows = Rows();
        Assert.Equal(new[] { first, " " + reward, reward > 0 ? "完成" : "失败" }, rows.Take(3));
        Assert.Equal(reward > 0 ? 3 : 4, rows.Count(r => r == "失败"));
        Assert.Equal("额外奖励: 0", Shown("BonusText"));
        Assert.Equal("能量收集: 1", Shown("RadText"));
        Assert.Equal($"总计: {reward + 1}", Shown("TotalText"));
        Assert.Equal(1502 + reward, (int)Saved()["coinCount"]);
        string stars = mode == "LevelStart" ? "starsEarned" : "starsEarnedHM1";
        Assert.Equal(reward > 0, (bool)Saved()["levelData"][0][stars][0]);
    }

    /// <summary>
    /// A won hard level pays the mode's rewards (double and triple), enemy reward and bonus, and saves its stars.
    /// </summary>
    [Theory]
    [InlineData("LevelStartHard1", 58, "HM1", " 200| 400| 200| 200", 600, 1630)]
    [InlineData("LevelStartHard2", 69, "HM2", " 300| 600| 300| 300", 900, 2440)]
    public void HardModesPayTheirRewards(string mode, float seconds, string stars, string rewards, int bonus, int total)
    {
        Play(1, mode);
        Do("wait " + seconds);
        Assert.Equal(rewards, string.Join("|", Rows().Where(r => r.StartsWith(' '))));
        Assert.Equal(4, Rows().Count(r => r == "★"));
        Assert.Equal("额外奖励: " + bonus, Shown("BonusText"));
        Assert.Equal("总计: " + total, Shown("TotalText"));
        JToken level1 = Saved()["levelData"][0];
        Assert.Equal("[true,true,true,false,false]", level1["starsEarned" + stars].ToString(Newtonsoft.Json.Formatting.None));
        Assert.True((bool)level1["enemyStarEarned" + stars]);
        Assert.False((bool)level1["starsEarned"][0]);
    }

    /// <summary>
    /// Rage started from zero lasts its upgrade value (5 s) plus one second; started again it adds the value to what
    /// is left: 2 s left + 5 = 7 s more, so it ends 11 s after the first start.
    /// </summary>
    [Fact]
    public void RageTimeAddsToWhatIsLeft()
    {
        Play(1);
        Do("WindowShop Show", "WindowShop Buy5Rage", "key R", "wait 4", "key R", "wait 6.4");
        Assert.Equal(1f, Stride(), 2);
        Do("wait 0.8");
        Assert.True(Stride() < 0.3f);
    }

    /// <summary>
    /// Energy does not heal above the maximum; the health text shows whole points rounded up, turns yellow below half
    /// (not at it) and red below 15 % (not at it).
    /// </summary>
    [Fact]
    public void HealthColoursFollowTheFillBelowTheirThresholds()
    {
        Play(1);
        Do("wait 5");
        Assert.Equal("1503", Shown("CoinsText"));
        Assert.Equal("100/100", Shown("HpText"));
        Do("Monster0 DoDamage 50");
        Assert.Equal(("50/100", Color.white), (Shown("HpText"), TextColor("HpText")));
        Do("Monster0 DoDamage 0.5");
        Assert.Equal(("50/100", Color.yellow), (Shown("HpText"), TextColor("HpText")));
        Do("Monster0 DoDamage 34.5");
        Assert.Equal(("15/100", Color.yellow), (Shown("HpText"), TextColor("HpText")));
        Do("Monster0 DoDamage 0.5");
        Assert.Equal(("15/100", Color.red), (Shown("HpText"), TextColor("HpText")));
    }
}
