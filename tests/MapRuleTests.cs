using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the map jobs rest on: the stars count, upgrade prices and maximum, the daily lock, save and load.
/// </summary>
public class MapRuleTests : MapTest
{
    /// <summary>
    /// Every star counts: task stars of all three modes (the fifth slot too) and each mode's enemy star;
    /// a level opens when the total reaches its star cost.
    /// </summary>
    [Fact]
    public void StarsCountEveryModeAndEnemyStarAndUnlockAtTheCost()
    {
        Relaunch(s =>
        {
            s["levelData"][0]["starsEarnedHM2"] = Flags(false, false, false, false, true);
            s["levelData"][0]["enemyStarEarnedHM1"] = true;
            s["levelData"][0]["enemyStarEarnedHM2"] = true;
            s["levelData"][1]["starsEarned"] = Flags(true, true, false, false, false);
            s["levelData"][2]["enemyStarEarned"] = true;
        });
        Assert.Equal("6", Shown("StarsText"));
        Assert.Null(Shown("Lock3"));
        Assert.Equal("!", Shown("NewLevel3"));
    }

    /// <summary>
    /// Each level costs the next price; at the maximum the buy button goes and a press charges nothing;
    /// short of every price the mark goes and a press opens the no-coins window.
    /// </summary>
    [Fact]
    public void UpgradeChargesEachLevelsPriceAndStopsAtTheMaximum()
    {
        Do("WindowUpgrade Show", "UpgradeHp OnBuyPressed");
        Assert.Equal("400", Shown("UpgradeHpPrice"));
        Do("UpgradeHp OnBuyPressed");
        Assert.Equal("800", Shown("UpgradeHpPrice"));
        Do("UpgradeHp OnBuyPressed");
        Assert.Equal("100", Shown("CashText"));
        Assert.Equal(new[] { "等级: 3/3", "160 HP", null }, new[] { "UpgradeHpLevel", "UpgradeHpValue", "UpgradeHpPrice" }.Select(Shown));
        Assert.Null(Shown("UpgradeExclamation"));

        Do("UpgradeRage OnBuyPressed");
        Assert.Equal("金币不足", Shown("WindowNoCoins/Title"));
        Do("WindowShop Cheat5000Rads", "UpgradeHp OnBuyPressed");
        Assert.Equal("5100", Shown("CashText"));
        Assert.Equal(3, (int)Saved()["godzillaStats"]["hpLevel"]);
    }

    /// <summary>
    /// A claim more than a day ago, or a saved time that cannot be read, leaves the reward collectable.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DailyRewardIsCollectableADayAfterTheClaimOrWithAnUnreadableTime(bool unreadable)
    {
        Relaunch(s => s["dailyReward"]["lastRewardClaimedTime"] =
            unreadable ? "yesterday" : DateTime.Now.AddHours(-25).ToString("O"));
        Assert.Equal("!", Shown("DailyExclamation"));
        Assert.False(Engine.FindByName("DailyLock").activeSelf);
    }

    [Fact]
    public void DailyRewardStartsAgainAfterTheSeventhDay()
    {
        Relaunch(s => s["dailyReward"]["daysRewarded"] = 7);
        Do("WindowDailyReward Show");
        Assert.Equal("今天", Shown("Today1"));
        Assert.Null(Shown("Taken1"));
        Do("WindowDailyReward OnCollectPressed");
        Assert.Equal("1550", Shown("CashText"));
        Assert.Equal(1, (int)Saved()["dailyReward"]["daysRewarded"]);
    }

    /// <summary>
    /// Every saved field comes back on the next launch and is written out again unchanged.
    /// </summary>
    [Fact]
    public void SavedFieldsRoundTrip()
    {
        JObject written = null;
        Relaunch(s =>
        {
            s["rageCount"] = 7;
            s["firebreathCount"] = 9;
            s["soundMuted"] = true;
            s["starterPackPurchased"] = true;
            s["selectedMonster"] = 1;
            s["persistentMonsterData"][1]["unlocked"] = true;
            s["levelData"][2]["unlocked"] = true;
            s["levelData"][2]["freeplay"] = true;
            s["levelData"][2]["starsEarnedHM1"] = Flags(true, false, false, false, false);
            s["godzillaStats"]["speedLevel"] = 2;
            s["dailyReward"]["daysRewarded"] = 3;
            s["dailyReward"]["rewardsInRow"] = 3;
            written = (JObject)s.DeepClone();
        });
        Assert.Equal("静音", Shown("SoundOn"));
        Assert.Null(Shown("Lock3"));
        Do("WindowShop Show");
        Assert.Null(Shown("StarterBundle"));

        Do("WindowShop Cheat5000Rads");
        written["coinCount"] = 6500;
        written["timesLaunched"] = 1;
        Assert.True(JToken.DeepEquals(written, Saved()), Saved().ToString());
    }

    /// <summary>
    /// An older save with fewer levels and no star arrays is padded with locked levels that have stars to show.
    /// </summary>
    [Fact]
    public void OlderSaveIsPaddedWithLockedLevels()
    {
        File.WriteAllText(Path.Combine(folder, "state.json"), "{\"coinCount\":700,\"levelData\":[{\"unlocked\":true},{\"unlocked\":true}]}");
        Boot();
        Assert.Equal("700", Shown("CashText"));
        Assert.Equal(new[] { null, null, "6" }, new[] { "Lock1", "Lock2", "StarsNeeded3" }.Select(Shown));
        Assert.Equal(0, ShownUnder("MapScreen/LevelScroller/LevelButton3/Stars"));
        Assert.Null(Shown("CheatButton"));
        Do("LevelButton2 OnClick");
        Assert.Equal("开始关卡", Shown("WindowPlay/Title"));
        Assert.DoesNotContain(Engine.Logs, l => l.StartsWith("Error"));
    }

    /// <summary>
    /// A state.json that cannot be read is logged as corrupted; the game starts from empty data,
    /// plays level 1 and writes a readable save with its stars.
    /// </summary>
    [Fact]
    public void CorruptedSaveStartsFromEmptyDataAndIsWrittenAgain()
    {
        File.WriteAllText(Path.Combine(folder, "state.json"), "{not json");
        Boot();
        Assert.Contains("Persistent data corrupted", Engine.Logs);
        Assert.Equal("0", Shown("CashText"));
        Assert.Equal(new[] { null, "锁定", "锁定" }, new[] { "Lock1", "Lock2", "Lock3" }.Select(Shown));
        Assert.DoesNotContain("/Window", Game.Command("show"));
        Do("LevelButton1 OnClick", "WindowPlay LevelStart", "wait 70");
        Assert.Equal("胜利!", Shown("WindowWinWon"));
        Assert.True((bool)Saved()["levelData"][0]["starsEarned"][0]);
        Assert.DoesNotContain(Engine.Logs, l => l.StartsWith("Error"));
    }
}
