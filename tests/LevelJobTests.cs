using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Helpers of the level tests: a level started from the map, and the level's objects as the player sees them.
/// </summary>
public abstract class LevelTestBase : GameTest
{
    /// <summary>
    /// Starts level 1..3 in a mode from the map; a locked level is first unlocked by the host's video callback.
    /// The level then has run a few frames.
    /// </summary>
    protected void Play(int level, string mode = "LevelStart")
    {
        if (level > 1)
        {
            Do($"LevelButton{level} LevelVideo_CallBack {level - 1}");
        }
        Do($"LevelButton{level} OnClick", "WindowPlay " + mode, "wait 0.1");
    }

    protected static Transform Monster => Engine.FindByName("Monster0").transform;

    protected static string State(string name) => Engine.FindByName(name).GetComponent<Animator>().CurrentState;

    protected static Color TextColor(string name) => Engine.FindByName(name).GetComponent<Text>().color;

    /// <summary>
    /// Whether the named child of a scene object is shown.
    /// </summary>
    protected static bool Shows(string parent, string child) =>
        Engine.FindByName(parent).transform.Find(child).gameObject.activeSelf;

    /// <summary>
    /// How much a command turns the monster to the right (the change of its heading's x).
    /// </summary>
    protected float Turn(string command)
    {
        float x = Monster.forward.x;
        Do(command);
        return Monster.forward.x - x;
    }

    protected static int Count(string prefix) => Engine.SceneObjects().Count(g => g.name.StartsWith(prefix));

    /// <summary>
    /// How far the monster walks forward in 0.1 s (of waiting or of holding a key).
    /// </summary>
    protected float Stride(string command = "wait 0.1")
    {
        float z = Monster.position.z;
        Do(command);
        return Monster.position.z - z;
    }

    /// <summary>
    /// The texts of the results window's task rows, in order.
    /// </summary>
    protected static string[] Rows() =>
        Game.Command("show").Split('\n').Where(l => l.Contains("TaskStat(Clone)/")).Select(l => l.Split(": ")[1])
            .ToArray();
}

/// <summary>
/// One test for each job of a level, from the map through the typed commands the start program reads.
/// </summary>
public class LevelJobTests : LevelTestBase
{
    /// <summary>
    /// The timer shows the level time plus the bought timer upgrade, counts down and turns red in its last 21 s.
    /// </summary>
    [Fact]
    public void TimerCountsDownTheLevelTimeWithItsUpgrade()
    {
        Do("WindowUpgrade Show", "UpgradeTimer OnBuyPressed");
        Play(1);
        Assert.Equal("00:50", Shown("Timer"));
        Do("wait 10");
        Assert.Equal("00:40", Shown("Timer"));
        Assert.Equal(Color.white, TextColor("Timer"));
        Do("wait 20");
        Assert.Equal("00:20", Shown("Timer"));
        Assert.Equal(Color.red, TextColor("Timer"));
        Assert.Equal("Timer_Blink", State("TimerPanel"));
    }

    /// <summary>
    /// Shift halves the walk; arrow keys, the on-screen buttons and a swipe turn the monster; left alone, the
    /// autopilot turns it back to the building ahead.
    /// </summary>
    [Fact]
    public void SteeringTurnsTheMonsterAndShiftSlowsIt()
    {
        Play(1);
        float walk = Stride();
        Assert.Equal(walk / 2, Stride("key LeftShift 0.1"), 3);
        Assert.True(Turn("key RightArrow 0.3") > 0.3f);
        Assert.True(Turn("key LeftArrow 0.3") < -0.3f);
        Assert.True(Turn("swipe 40") > 0.05f);
        Assert.True(Turn("swipe -40") < -0.05f);
        Assert.True(Turn("IngameUI OnRightButtonDown") > 0.05f);
        Do("IngameUI OnRightButtonUp");
        Assert.True(Turn("IngameUI OnLeftButtonDown") < -0.05f);
        Do("IngameUI OnLeftButtonUp");
        Assert.Equal("ControlButton_Hide", State("RightButton"));
        Do("key RightArrow 0.5");
        Assert.True(Turn("wait 0.5") < -0.5f);
        Assert.Contains("New target:Building1", Engine.Logs);
    }

    /// <summary>
    /// Walking into a building attacks it: the first blow breaks the roof, the second the walls, scores 30,
    /// counts (with a blink) toward the building task and drops energy.
    /// </summary>
    [Fact]
    public void SmashingABuildingBreaksItsPartsAndCountsIt()
    {
        Play(1);
        Do("wait 2.1");
        Assert.Equal("Attack1", State("Monster0"));
        Do("wait 0.4");
        Assert.True(Shows("Building1", "RoofBroken") && !Shows("Building1", "Roof"));
        Assert.False(Shows("Building1", "WallsBroken"));
        Do("wait 0.4");
        Assert.True(Shows("Building1", "WallsBroken") && !Shows("Building1", "Walls"));
        Assert.Equal("得分: 30", Shown("ScoreText"));
        Assert.Equal("1/4", Shown("CounterText2"));
        Assert.Equal("Blink", State("Counter2"));
        Assert.Null(Shown("CounterStar2"));
        Assert.Equal(3, Count("EnergyBonus"));
    }

    /// <summary>
    /// Cars break on touch and fill their task (green, with its star); when the time is up, an enemy walked into
    /// breaks, shows the Des panel (an ad call) and the kill count, and drops a rage bonus that is collected.
    /// </summary>
    [Fact]
    public void SmashingCarsAndEnemiesCountsThemAndDropsRage()
    {
        Play(3);
        Do("wait 5.5");
        Assert.Equal("1/2", Shown("CounterText3"));
        Assert.Equal("得分: 40", Shown("ScoreText"));
        Assert.True(Shows("CarRed(Clone)", "Broken") && !Shows("CarRed(Clone)", "Mesh"));
        Do("wait 0.6");
        Assert.Equal("2/2", Shown("CounterText3"));
        Assert.Equal(Color.green, TextColor("CounterText3"));
        Assert.Equal("★", Shown("CounterStar3"));
        Do("wait 23.5");
        int ads = Engine.AndroidCalls.Count;
        Do("wait 1");
        Assert.Equal("敌人被消灭!", Shown("Canvas/Des(Clone)/Message"));
        Assert.Equal(new[] { "ShowAD", "ShowAD" }, Engine.AndroidCalls.Skip(ads));
        Assert.Equal(1, Count("RageBonus"));
        Do("wait 0.7");
        Assert.Equal("1 / 2", Shown("Timer"));
        Assert.Equal("2", Shown("RageButtonIcon/Count"));
        Assert.Equal("+1 ��ŭ���!", Shown("WindowCollectText"));
        Assert.Equal("RageAdd_Blink", State("RageButton"));
    }

    /// <summary>
    /// Energy adds a coin and a health point; the magnet, bought three times, pulls in the last bonus from 4.5
    /// units, beyond the monster's reach (3.5), where without it one coin is still lying.
    /// </summary>
    [Fact]
    public void CollectingEnergyPaysCoinsAndHealthAndTheMagnetPulls()
    {
        for (int i = 0; i < 3; i++)
        {
            Do("WindowUpgrade Show", "UpgradeMagnet OnBuyPressed");
        }
        Assert.Equal("450", Shown("CashText"));
        Play(1);
        Do("Monster0 DoDamage 10", "wait 4.4");
        Assert.Equal("453", Shown("CoinsText"));
        Assert.Equal("93/100", Shown("HpText"));
        Assert.Equal(0, Count("EnergyBonus"));
    }

    /// <summary>
    /// R starts rage: one spent, the monster runs at 10 units a second and flattens buildings at once; with none
    /// left, the rage button opens the shop on its rage tab (and asks the host for an ad).
    /// </summary>
    [Fact]
    public void RageRunsAndFlattensThenTheButtonOpensTheShop()
    {
        Play(1);
        Do("key R");
        Assert.Equal("+", Shown("RageButtonIcon/Count"));
        Assert.Equal(1f, Stride(), 2);
        Do("wait 1");
        Assert.Equal("1/4", Shown("CounterText2"));
        Do("wait 5");
        Assert.True(Stride() < 0.3f);
        Do("IngameUI OnRageButtonClick");
        Assert.Equal("商店", Shown("WindowShop/Title"));
        Assert.Equal("5 愤怒: 1000", Shown("Buy5Rage"));
        Assert.Equal("ShowControlAD", Engine.AndroidCalls.Last());
    }

    /// <summary>
    /// E breathes fire: one spent, steering locked, the building ahead hit; once the breath time (4.5 s) is over
    /// the monster steers and breathes again. With none left the watch-video window asks the host, whose
    /// Add1Video_CallBack gives one back.
    /// </summary>
    [Fact]
    public void FireBreathBurnsAheadThenTheMonsterSteersAndBreathesAgain()
    {
        Play(1);
        Do("wait 1", "key E");
        Assert.Equal("2", Shown("FireBreathButtonIcon/Count"));
        Assert.Equal("FireBreath", State("Monster0"));
        Assert.True(Shows("Monster0", "FireBreath"));
        Assert.True(Shows("Building1", "RoofBroken"));
        Assert.Equal(0f, Turn("key RightArrow 0.3"));
        Do("wait 3", "key E");
        Assert.Equal("2", Shown("FireBreathButtonIcon/Count"));
        Assert.False(Shows("Monster0", "FireBreath"));
        Do("wait 1.5");
        Assert.True(Turn("key RightArrow 0.3") > 0.3f);
        Do("IngameUI OnFireBreathButtonClick");
        Assert.Equal("1", Shown("FireBreathButtonIcon/Count"));
        Do("wait 4.6", "key E", "wait 4.6", "key E");
        Assert.Equal("火焰用完了", Shown("WindowWatchAD/Title"));
        Do("WindowWatchAD OnWatchClick", "WindowWatchAD Add1Video_CallBack");
        Assert.Equal("Add1Video", Engine.AndroidCalls.Last());
        Assert.Null(Shown("WindowWatchAD/Title"));
        Assert.Equal(1, (int)Saved()["firebreathCount"]);
        Assert.Equal("1", Shown("FireBreathButtonIcon/Count"));
        Do("key E");
        Assert.Equal("FireBreath", State("Monster0"));
    }

    /// <summary>
    /// Enemy bullets fly along their aim and hurt the monster; the health text turns yellow below half and red below 15 %; at zero the
    /// results open, lost.
    /// </summary>
    [Fact]
    public void BulletsHurtTheMonsterAndDeathOpensTheResults()
    {
        Play(2);
        Do("wait 17");
        Transform shot = Engine.SceneObjects().Last(g => g.name.StartsWith("Bullet")).transform;
        Vector3 from = shot.position;
        Do("wait 0.1");
        Assert.True(Vector3.Distance(from + shot.forward * 0.4f, shot.position) < 0.01f);
        Do("wait 3");
        Assert.Equal("93/100", Shown("HpText"));
        Assert.Equal(0.93f, Engine.FindByName("HpBar").GetComponent<Image>().fillAmount, 3);
        Assert.Equal(Color.white, TextColor("HpText"));
        Do("Monster0 DoDamage 45");
        Assert.Equal(Color.yellow, TextColor("HpText"));
        Do("Monster0 DoDamage 40");
        Assert.Equal(Color.red, TextColor("HpText"));
        Do("Monster0 DoDamage 40");
        Assert.Equal("0/100", Shown("HpText"));
        Assert.Equal("失败", Shown("WindowWinLost"));
        Assert.Null(Shown("WindowWinWon"));
    }

    /// <summary>
    /// When the time is up the enemy wave comes (a warning, the enemy task, the kill count); with all enemies down
    /// the level is won.
    /// </summary>
    [Fact]
    public void TheWaveComesWhenTheTimeIsUpAndDowningItWins()
    {
        Play(3);
        Do("wait 29.8");
        Assert.Equal("00:01", Shown("Timer"));
        Assert.False(Engine.FindByName("EnemyWave").activeSelf);
        Do("wait 0.2");
        Assert.True(Engine.FindByName("EnemyWave").activeSelf);
        Assert.Equal("0 / 2", Shown("Timer"));
        Assert.Equal("击败 2 敌人!", Shown("TaskText"));
        Assert.Equal("警告,敌人来临!", Shown("WindowInfoText"));
        Do("wait 6");
        Assert.Equal("2 / 2", Shown("Timer"));
        Assert.Equal("胜利!", Shown("WindowWinWon"));
        Assert.Null(Shown("WindowWinLost"));
    }

    /// <summary>
    /// The won results list each task with its reward and star, the enemies, the all-tasks bonus, the energy and
    /// the total, added to the saved coins; the host's rewarded video pays it again, and Continue starts the next
    /// level and saves it unlocked.
    /// </summary>
    [Fact]
    public void ResultsPayTheRewardsAndContinueUnlocksTheNextLevel()
    {
        Play(1);
        Do("wait 53.1");
        Assert.Equal(new[]
        {
            "关卡完成", " 100", "完成", "★", "摧毁 4 建筑物", " 200", "完成", "★", "摧毁 2 车辆", " 100", "完成", "★",
            "击败 2 敌人", " 100", "完成", "★",
        }, Rows());
        Assert.Equal("额外奖励: 300", Shown("BonusText"));
        Assert.Equal("能量收集: 27", Shown("RadText"));
        Assert.Equal("总计: 827", Shown("TotalText"));
        Assert.Equal("2354", Shown("CoinsText"));
        Assert.Equal(2354, (int)Saved()["coinCount"]);
        JToken level1 = Saved()["levelData"][0];
        Assert.Equal("[true,true,true,false,false]", level1["starsEarned"].ToString(Newtonsoft.Json.Formatting.None));
        Assert.True((bool)level1["enemyStarEarned"]);
        Do("WindowWin OnRewardedVideoFinished");
        Assert.Equal(2354 + 827, (int)Saved()["coinCount"]);
        Do("WindowWin OnContinue", "wait 0.1");
        Assert.Equal("Level2", Engine.CurrentScene);
        Assert.True((bool)Saved()["levelData"][1]["unlocked"]);
        Assert.Equal("摧毁 3 建筑物", Shown("TaskText"));
    }

    /// <summary>
    /// The pause window stops the game until hidden; its buttons restart the level (counters reset) or go back to
    /// the map, each telling the host.
    /// </summary>
    [Fact]
    public void PauseStopsTheGameAndRestartsOrLeavesTheLevel()
    {
        Play(1);
        Do("wait 4", "WindowPause Show");
        (string, float) frozen = (Shown("Timer"), Monster.position.z);
        Do("wait 2");
        Assert.Equal("暂停", Shown("WindowPause/Title"));
        Assert.Equal(frozen, (Shown("Timer"), Monster.position.z));
        Do("WindowPause Hide", "wait 1");
        Assert.NotEqual(frozen.Item1, Shown("Timer"));
        Assert.Equal("1/4", Shown("CounterText2"));
        int calls = Engine.AndroidCalls.Count;
        Do("WindowPause Show", "WindowPause LevelRestart", "wait 0.1");
        Assert.Equal(new[] { "ShowAD", "ShowTest" }, Engine.AndroidCalls.Skip(calls));
        Assert.Equal("00:45", Shown("Timer"));
        Assert.Equal("0/4", Shown("CounterText2"));
        Do("WindowPause Show", "WindowPause LevelEnd", "wait 0.1");
        Assert.Equal("MenuMap", Engine.CurrentScene);
    }

    /// <summary>
    /// The in-game shop shows the coins on its rage tab; 5 rage cost 1000 coins, fill the rage button and are saved;
    /// short of coins, the no-coins window (with an ad) leads to the shop's cash tab.
    /// </summary>
    [Fact]
    public void InGameShopSellsRageForCoins()
    {
        Play(1);
        Do("WindowShop Show");
        Assert.Equal("1500", Shown("ShopCoins"));
        Assert.Null(Shown("CashLeft"));
        Do("WindowShop Buy5Rage");
        Assert.Null(Shown("WindowShop/Title"));
        Assert.Equal("6", Shown("RageButtonIcon/Count"));
        Assert.Equal("增加了 +5 愤怒冲击", Shown("WindowInfoText"));
        Assert.Equal(500, (int)Saved()["coinCount"]);
        Assert.Equal(6, (int)Saved()["rageCount"]);
        Do("WindowShop Show", "WindowShop Buy5Rage");
        Assert.Equal("金币不足", Shown("WindowNoCoins/Title"));
        Assert.Equal("ShowAD", Engine.AndroidCalls.Last());
        Do("WindowNoCoins OpenShop");
        Assert.Equal("500", Shown("ShopCoins"));
        Assert.Equal("500 能量", Shown("CashLeft"));
        Assert.Null(Shown("Buy5Rage"));
    }

    /// <summary>
    /// The map's safe area and level scroller; in a level the random cars and container colours, the rotated rock,
    /// the scrolling water, the landing platform (its engines rise, then go), the fallen brick, the shop tabs, the monster's icons and an info
    /// label.
    /// </summary>
    [Fact]
    public void SceneryScriptsDressTheScenes()
    {
        RectTransform safe = Engine.FindByName("SafeArea").GetComponent<RectTransform>();
        Assert.Equal((new Vector2(0f, 0f), new Vector2(1f, 1f)), (safe.anchorMin, safe.anchorMax));
        ScrollRect scroller = Engine.FindByName("LevelScroller").GetComponent<ScrollRect>();
        Do("LevelScroller OnScrollRightPressed", "wait 0.6", "LevelScroller OnScrollRightPressed", "wait 0.6");
        Assert.Equal(1f, scroller.horizontalNormalizedPosition);
        Do("LevelScroller OnScrollLeftPressed", "wait 0.6");
        Assert.Equal(0.4f, scroller.horizontalNormalizedPosition, 3);
        Play(1);
        Assert.NotNull(Engine.FindByName("Brick"));
        GameObject[] cars = Engine.SceneObjects().Where(g => g.name.StartsWith("CarSpot"))
            .Select(g => g.transform.GetChild(0).gameObject).ToArray();
        Assert.Equal(16, cars.Length);
        Assert.Equal(new[] { "CarBlue(Clone)", "CarRed(Clone)" }, cars.Select(c => c.name).Distinct().OrderBy(n => n));
        Assert.True(cars.Select(c => Uv(c.transform.Find("Mesh").gameObject)).Distinct().Count() > 3);
        Assert.Equal(Uv(Engine.FindByName("Container1")), Uv(Engine.FindByName("Container2")));
        Transform rock = Engine.FindByName("Rock").transform;
        Assert.NotEqual(1f, rock.forward.z);
        Assert.InRange(rock.localScale.x, 0.75f, 1.25f);
        Material water = Engine.FindByName("Water").GetComponent<Renderer>().material;
        float wave = water.mainTextureOffset.y;
        Do("ApcPlatform OnLanded", "wait 2");
        Assert.True(water.mainTextureOffset.y > wave + 0.5f);
        Assert.Null(Engine.FindByName("Brick"));
        Assert.Null(Engine.FindByName("Shute"));
        Transform engine = Engine.FindByName("Engine1").transform;
        Do("wait 2.1");
        Assert.Equal(10f, engine.position.y);
        Assert.Null(Engine.FindByName("Engine1"));
        Do("WindowShop Show", "ShopTabs ChangeTab 1");
        Assert.Equal((0.5f, 1f), (TextColor("RageTabText").a, TextColor("CashTabText").a));
        Assert.Equal((1f, 0f), (ImageColor("RageTab").a, ImageColor("CashTab").a));
        Assert.Equal("GodzillaIcon1", Engine.FindByName("RageButtonIcon").GetComponent<Image>().sprite.name);
        Do("WindowShop Hide", "WindowCollect ShowInfo 你好");
        Assert.Equal("你好", Shown("WindowCollectText"));
        Do("WindowCollect Hide");
        Assert.Null(Shown("WindowCollectText"));
    }

    static float Uv(GameObject go) => go.GetComponent<MeshFilter>().mesh.uv[0].y;

    static Color ImageColor(string name) => Engine.FindByName(name).GetComponent<Image>().color;

    /// <summary>
    /// A simplified-timer level (Level2) hides its timer and sends the wave as soon as its tasks are done, long before
    /// its 30 s are up.
    /// </summary>
    [Fact]
    public void SimplifiedLevelSendsTheWaveOnceItsTasksAreDone()
    {
        Play(2);
        Do("wait 15");
        Assert.Null(Shown("Timer"));
        Assert.Equal("摧毁 3 建筑物", Shown("TaskText"));
        Assert.Null(Shown("TasksDone"));
        Do("wait 1.2");
        Assert.Equal("任务完成!", Shown("TasksDone"));
        Assert.Equal("击败 3 敌人!", Shown("TaskText"));
        Assert.Equal("警告,敌人来临!", Shown("WindowInfoText"));
    }
}
