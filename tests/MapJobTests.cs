using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What the map tests share: reading and editing state.json, and what the screen and the music show.
/// </summary>
public abstract class MapTest : GameTest
{
    /// <summary>
    /// Changes the saved state and launches again, as a player with that save would.
    /// </summary>
    protected void Relaunch(Action<JObject> change)
    {
        JObject state = Saved();
        change(state);
        File.WriteAllText(Path.Combine(folder, "state.json"), state.ToString());
        Boot();
    }

    protected static JArray Flags(params bool[] flags) => new JArray(flags);

    protected int ShownUnder(string path) => Game.Command("show").Split('\n').Count(l => l.StartsWith(path + "/"));

    protected static bool MusicPlaying() =>
        Engine.SceneObjects().First(g => g.name.EndsWith("_music")).GetComponent<AudioSource>().isPlaying;
}

/// <summary>
/// One test a map job, driven from the start by the typed commands the program reads.
/// </summary>
public class MapJobTests : MapTest
{
    /// <summary>
    /// A first launch takes the level manager's counts, saves them, plays the music and reports the start;
    /// the next launch loads what was saved.
    /// </summary>
    [Fact]
    public void StartUpSavesTheDefaultsAndTheNextLaunchLoadsThem()
    {
        Assert.Equal("1500", Shown("CashText"));
        JObject saved = Saved();
        Assert.Equal(new[] { 1500, 1, 3, 0, 0 },
            new[] { "coinCount", "rageCount", "firebreathCount", "timesLaunched", "selectedMonster" }.Select(k => (int)saved[k]));
        Assert.True((bool)saved["version_2_0_0"]);
        Assert.True(MusicPlaying());
        Assert.Contains("Analytics: game_start rage_count=1 firebreath_count=3", Engine.Logs);

        Do("WindowShop Buy5Rage");
        Boot();
        Assert.Equal("500", Shown("CashText"));
        Assert.Contains("Analytics: game_start rage_count=6 firebreath_count=3", Engine.Logs);
    }

    /// <summary>
    /// The 2.0.0 bonus goes once to a player who launched more than once before the flag existed.
    /// </summary>
    [Theory]
    [InlineData(1, "6500")]
    [InlineData(0, "1500")]
    public void VersionBonusIsPaidOnceToReturningPlayers(int launched, string cash)
    {
        Relaunch(s =>
        {
            s.Remove("version_2_0_0");
            s["timesLaunched"] = launched;
        });
        Assert.Equal(cash, Shown("CashText"));
        Assert.Equal(launched + 1, (int)Saved()["timesLaunched"]);

        Boot();
        Assert.Equal(cash, Shown("CashText"));
    }

    /// <summary>
    /// Five saved stars (one the fourth hard 1 task star): the total, the level locks, the star rows on the map and
    /// in the play window, and the monster message once.
    /// </summary>
    [Fact]
    public void MapShowsStarsLocksAndTheMonsterUnlockOnce()
    {
        Relaunch(s =>
        {
            s["levelData"][0]["starsEarned"] = Flags(true, true, true, false, false);
            s["levelData"][0]["enemyStarEarned"] = true;
            s["levelData"][0]["starsEarnedHM1"] = Flags(false, false, false, true, false);
        });
        Assert.Equal("5", Shown("StarsText"));
        Assert.Equal(4, ShownUnder("MapScreen/LevelScroller/LevelButton1/Stars"));
        Assert.Equal(1, ShownUnder("MapScreen/LevelScroller/LevelButton1/StarsHard1"));
        Assert.Null(Shown("Lock2"));
        Assert.Equal("!", Shown("NewLevel2"));
        Assert.Equal(new[] { "锁定", "5/", "6" }, new[] { "Lock3", "StarsEarned3", "StarsNeeded3" }.Select(Shown));
        Assert.Equal("新的怪兽解锁", Shown("MessageText"));
        Assert.Contains("ShowAD", Engine.AndroidCalls);
        Assert.True((bool)Saved()["persistentMonsterData"][1]["unlocked"]);
        Do("LevelButton1 OnClick");
        Assert.Equal(1, ShownUnder("MapScreen/WindowPlay/StarsHard1"));

        Boot();
        Assert.Null(Shown("MessageText"));
    }

    /// <summary>
    /// An unlocked level opens the play window with an ad; a locked one asks the host for the unlock video,
    /// whose callback unlocks it for good.
    /// </summary>
    [Fact]
    public void LevelButtonOpensThePlayWindowOrAsksForTheUnlockVideo()
    {
        Do("LevelButton1 OnClick");
        Assert.Equal("开始关卡", Shown("WindowPlay/Title"));
        Assert.Equal("ShowAD", Engine.AndroidCalls.Last());

        Do("WindowPlay Hide", "LevelButton2 OnClick");
        Assert.Equal("LevelVideo 1", Engine.AndroidCalls.Last());
        Assert.Null(Shown("WindowPlay/Title"));

        Do("LevelButton2 LevelVideo_CallBack 1");
        Assert.Null(Shown("Lock2"));
        Assert.True((bool)Saved()["levelData"][1]["unlocked"]);
        Boot();
        Assert.Null(Shown("Lock2"));
    }

    [Theory]
    [InlineData("LevelStart", LevelModeEnum.normal)]
    [InlineData("LevelStartHard1", LevelModeEnum.hard1)]
    [InlineData("LevelStartHard2", LevelModeEnum.hard2)]
    public void PlayWindowStartsTheLevelInItsModeThroughTheLoadingScene(string start, LevelModeEnum mode)
    {
        Do("LevelButton1 OnClick", "WindowPlay " + start);
        Assert.Equal("LoadingScene", Engine.CurrentScene);
        Do("wait 0.04");
        Assert.Equal("Level1", Engine.CurrentScene);
        Assert.Equal(mode, LevelDataClass.levelMode);
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// Freeplay costs 500 coins and is saved; short of coins the no-coins window opens instead.
    /// </summary>
    [Fact]
    public void PlayWindowSellsFreeplayForCoins()
    {
        Do("LevelButton1 OnClick", "WindowPlay UnlockPressed");
        Assert.Equal("1000", Shown("CashText"));
        Assert.True((bool)Saved()["levelData"][0]["freeplay"]);

        Relaunch(s => s["coinCount"] = 400);
        Do("LevelButton1 OnClick", "WindowPlay UnlockPressed");
        Assert.Equal("金币不足", Shown("WindowNoCoins/Title"));
        Assert.Equal("400", Shown("CashText"));
    }

    /// <summary>
    /// Paying a level's coin price unlocks it and it stays unlocked on the map (it used to be relocked at
    /// once by the star rule); too few coins open the no-coins window.
    /// </summary>
    [Fact]
    public void LockedWindowUnlocksALevelForCoins()
    {
        Do("WindowLocked Init 1");
        Assert.Equal("赢得 3 更多的星星解锁", Shown("UnlockText"));
        Assert.Equal("1000", Shown("UnlockButton"));

        Do("WindowLocked UnlockPressed", "wait 0.5");
        Assert.Equal("500", Shown("CashText"));
        Assert.Null(Shown("Lock2"));
        Assert.Null(Shown("WindowLocked/Title"));
        Boot();
        Assert.Null(Shown("Lock2"));

        Do("WindowLocked Init 2", "WindowLocked UnlockPressed");
        Assert.Equal("金币不足", Shown("WindowNoCoins/Title"));
        Assert.Equal("锁定", Shown("Lock3"));
        Assert.Equal("500", Shown("CashText"));
    }

    /// <summary>
    /// Rage packs for coins, the no-coins window leading to the shop's second tab, and the cheat's coins.
    /// </summary>
    [Fact]
    public void ShopSellsRageAndOpensOnTheCashTabWhenCoinsAreShort()
    {
        Do("WindowShop Show");
        Assert.Equal("5 愤怒: 1000", Shown("Buy5Rage"));
        Assert.Null(Shown("CashLeft"));

        Do("WindowShop Buy5Rage");
        Assert.Equal("500", Shown("CashText"));
        Assert.Equal("增加了 +5 愤怒冲击", Shown("InfoText"));
        Do("WindowShop Buy20Rage");
        Assert.Equal("金币不足", Shown("WindowNoCoins/Title"));
        Assert.Equal("ShowAD", Engine.AndroidCalls.Last());

        Do("WindowNoCoins OpenShop");
        Assert.Null(Shown("WindowNoCoins/Title"));
        Assert.Equal("500 能量", Shown("CashLeft"));
        Assert.Null(Shown("Buy5Rage"));

        Do("WindowShop Cheat5000Rads", "WindowShop Cheat5000Rads", "WindowShop Cheat5000Rads");
        Assert.Equal("15500", Shown("CashText"));
        Do("WindowShop Buy20Rage");
        Assert.Equal("11600", Shown("CashText"));
        Do("WindowShop Buy50Rage");
        Assert.Equal("3600", Shown("CashText"));
        Assert.Equal(76, (int)Saved()["rageCount"]);
    }

    /// <summary>
    /// Each upgrade shows its level, price and value, marks the upgrade button while affordable, and buying
    /// raises the saved level.
    /// </summary>
    [Theory]
    [InlineData("UpgradeHp", "hpLevel", 3, 200, "100 HP", "120 HP")]
    [InlineData("UpgradeRage", "rageLevel", 2, 400, null, null)]
    [InlineData("UpgradeFirebreath", "firebreathLevel", 6, 300, null, null)]
    [InlineData("UpgradeHpRefill", "hpRefillLevel", 3, 150, null, null)]
    [InlineData("UpgradeMagnet", "magnetLevel", 3, 150, "3 米", "4 米")]
    [InlineData("UpgradeSpeed", "speedLevel", 3, 200, "100 %", "110 %")]
    [InlineData("UpgradeTimer", "timerLevel", 3, 200, null, null)]
    public void UpgradeShowsAndBuysALevel(string name, string field, int levels, int price, string value, string next)
    {
        Do("WindowUpgrade Show");
        Assert.Equal("!", Shown("UpgradeExclamation"));
        Assert.Equal("等级: 0/" + levels, Shown(name + "Level"));
        Assert.Equal(price.ToString(), Shown(name + "Price"));
        Assert.Equal(value, Shown(name + "Value"));

        Do(name + " OnBuyPressed");
        Assert.Equal("等级: 1/" + levels, Shown(name + "Level"));
        Assert.Equal((1500 - price).ToString(), Shown("CashText"));
        Assert.Equal(next, Shown(name + "Value"));
        Assert.Equal(1, (int)Saved()["godzillaStats"][field]);
    }

    /// <summary>
    /// The seven-day table; collecting adds the day's coins and locks the reward with a day's countdown,
    /// and the next launch moves on to day 2.
    /// </summary>
    [Fact]
    public void DailyRewardCollectsTheDayAndLocksForADay()
    {
        Assert.Equal("!", Shown("DailyExclamation"));
        Assert.Null(Shown("DailyCooldown"));
        Do("WindowDailyReward Show");
        Assert.Equal("今天", Shown("Today1"));
        Assert.Equal(new[] { "50", "200", "200", "500", "200", "200", "1500" },
            Enumerable.Range(1, 7).Select(d => Shown("DayValue" + d)));

        Do("WindowDailyReward OnCollectPressed");
        Assert.Equal("1550", Shown("CashText"));
        Assert.Null(Shown("DailyExclamation"));
        Assert.Matches(@"^(24:00 00|23:5\d \d\d)$", Shown("DailyCooldown"));

        Boot();
        Assert.Matches(@"^(24:00 00|23:5\d \d\d)$", Shown("DailyCooldown"));
        Do("WindowDailyReward Show");
        Assert.Equal("✓", Shown("Taken1"));
        Assert.Equal("今天", Shown("Today2"));
    }

    /// <summary>
    /// A locked monster is refused; an unlocked one is chosen, saved and highlighted.
    /// </summary>
    [Fact]
    public void MonsterScreenChoosesOnlyUnlockedMonsters()
    {
        Do("MonsterScreen OnButtonClick 1");
        Assert.Contains("Monster 1 not yet unlocked", Engine.Logs);
        Assert.Equal(0, (int)Saved()["selectedMonster"]);

        Relaunch(s => s["persistentMonsterData"][1]["unlocked"] = true);
        Do("MonsterScreen OnButtonClick 1");
        Assert.Equal(1, (int)Saved()["selectedMonster"]);
        Assert.Equal("ShowAD", Engine.AndroidCalls.Last());
        Assert.False(Engine.FindByName("MonsterButton1").GetComponent<Button>().interactable);
        Assert.True(Engine.FindByName("MonsterButton0").GetComponent<Button>().interactable);
    }

    /// <summary>
    /// Muting stops the music and is saved for the next launch; unmuting starts it again.
    /// </summary>
    [Fact]
    public void SoundToggleMutesAndRestoresTheMusic()
    {
        Assert.True(MusicPlaying());
        Assert.Equal("有声", Shown("SoundOff"));
        Do("SoundToggle OnToggleSound");
        Assert.False(MusicPlaying());
        Assert.Equal("静音", Shown("SoundOn"));
        Assert.Null(Shown("SoundOff"));

        Boot();
        Assert.Equal("静音", Shown("SoundOn"));
        Assert.False(MusicPlaying());
        Do("SoundToggle OnToggleSound");
        Assert.True(MusicPlaying());
        Assert.False((bool)Saved()["soundMuted"]);
    }

    [Fact]
    public void CheatButtonShowsOnTheEighthPress()
    {
        Do(Enumerable.Repeat("CheatModeEnabler OnCheatButton", 7).ToArray());
        Assert.Null(Shown("CheatButton"));
        Do("CheatModeEnabler OnCheatButton");
        Assert.Equal("+5000", Shown("CheatButton"));
    }

    /// <summary>
    /// Reset brings back the first launch: coins, upgrades, no stars, and every level but the first locked
    /// (here level 2 by stars and level 3 by the unlock video).
    /// </summary>
    [Fact]
    public void ResetProgressRestoresTheFirstLaunch()
    {
        Relaunch(s =>
        {
            s["godzillaStats"]["hpLevel"] = 1;
            s["coinCount"] = 300;
        });
        Do("WindowUpgrade Show", "WindowUpgrade Hide");

        Do("MapScreen ResetProgress", "WindowUpgrade Show");
        Assert.Equal("1500", Shown("CashText"));
        Assert.Equal("等级: 0/3", Shown("UpgradeHpLevel"));
        Assert.False(File.Exists(Path.Combine(folder, "state.json")));
    }

    [Fact]
    public void ExitAndAdsReachTheHost()
    {
        Do("MapScreen ExitGame", "MapScreen ShowAD");
        Assert.Equal(new[] { "U3DToAndroidExit", "ShowAD" }, Engine.AndroidCalls);
    }
}
