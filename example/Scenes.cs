// The engine's part of starting the game: what every scene shares (the GameManager object and its data), the
// loading scene, the Des resource, and the helpers the scene builders use. The numbers are plain data chosen so
// that every job can be reached from the typed commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Shared scene parts and building helpers.
internal static class Scenes
{
    // Every sound the scripts play, with the destroy sounds the scenes give their buildings, cars and enemies.
    static readonly string[] SoundNames =
    {
        "music", "Click", "ClockTick", "CoinCollected", "RageCollected", "Godzilla_Rage", "Godzilla_Breath",
        "Godzilla_Footstep0", "Godzilla_Footstep1", "Building_Crash0", "Building_Crash1", "Building_Destroy",
        "Car_Destroy", "Enemy_Destroy",
    };

    // A new object with the given components, under the parent if any.
    internal static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    // A new object at a world position.
    internal static GameObject Obj(string name, GameObject parent, Vector3 position, params Type[] components)
    {
        GameObject go = Obj(name, parent, components);
        go.transform.position = position;
        return go;
    }

    internal static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    // Adds a component and sets its fields, so that one line makes one object.
    internal static T Add<T>(GameObject go, Action<T> set) where T : Component
    {
        T component = go.AddComponent<T>();
        set(component);
        return component;
    }

    // A new child object with a text.
    internal static Text Label(string name, GameObject parent, string text)
    {
        Text label = Add<Text>(Obj(name, parent));
        label.text = text;
        return label;
    }

    // Plain texts (buttons and captions) under the parent, given as name, text, name, text...
    internal static void Labels(GameObject parent, params string[] namesAndTexts)
    {
        for (int i = 0; i + 1 < namesAndTexts.Length; i += 2)
        {
            Label(namesAndTexts[i], parent, namesAndTexts[i + 1]);
        }
    }

    internal static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    internal static GameObject Prefab(GameObject go)
    {
        Engine.MakePrefab(go);
        return go;
    }

    // A window with a title text (inactive unless asked) and its window script.
    internal static T Window<T>(string name, GameObject parent, string title, bool active = false) where T : Component
    {
        GameObject go = Obj(name, parent);
        Label("Title", go, title);
        go.SetActive(active);
        return Add<T>(go);
    }

    internal static Sprite[] Sprites(string prefix, int count) =>
        Enumerable.Range(0, count).Select(i => new Sprite { name = prefix + i }).ToArray();

    // Five stars (each a "★" text) under the parent: the enemy star, then four task stars.
    internal static GameObject[] Stars(GameObject parent) =>
        Enumerable.Range(1, 5).Select(i => Label("Star" + i, parent, "★").gameObject).ToArray();

    // A tab selector with a rage tab and a cash tab (toggles in a group wired to RefreshTab), and their panels.
    internal static UITabSelectorWidget Tabs(GameObject shop, out GameObject ragePanel, out GameObject cashPanel)
    {
        GameObject go = Obj("ShopTabs", shop);
        UITabSelectorWidget selector = Add<UITabSelectorWidget>(go);
        ToggleGroup group = Add<ToggleGroup>(go);
        selector.tabs = new[] { Tab("RageTab", go, "愤怒", group, selector), Tab("CashTab", go, "能量", group, selector) };
        ragePanel = Obj("RagePanel", shop);
        cashPanel = Obj("CashPanel", shop);
        selector.tabPanels = new[] { ragePanel, cashPanel };
        Labels(ragePanel, "Buy5Rage", "5 愤怒: 1000", "Buy20Rage", "20 愤怒: 3900", "Buy50Rage", "50 愤怒: 8000");
        return selector;
    }

    static Toggle Tab(string name, GameObject parent, string text, ToggleGroup group, UITabSelectorWidget selector)
    {
        GameObject go = Obj(name, parent, typeof(Image));
        Toggle toggle = Add<Toggle>(go);
        toggle.group = group;
        Label(name + "Text", go, text);
        UITabsWidget widget = Add<UITabsWidget>(go);
        widget.backImg = go.GetComponent<Image>();
        toggle.onValueChanged.AddListener(on => selector.RefreshTab());
        toggle.onValueChanged.AddListener(on => widget.RefreshTab());
        return toggle;
    }

    // The GameManager object every scene has: the first one is kept on load, later copies destroy themselves.
    internal static void BuildManagers()
    {
        GameObject go = Obj("GameManager", null);
        Add<PritaLor.GameManager>(go).monsterData = new[] { Monster("Godzilla", 0), Monster("Kaiju", 5) };
        Add<SoundManager>(go).sounds = SoundNames.Select(n => new Sound { name = n, clip = new AudioClip { name = n } }).ToArray();
        LevelManager levels = Add<LevelManager>(go);
        levels.initialCoinCount = 1500;
        levels.rageBonusSpawnProbability = 0.5f;
        levels.firebreathBonusSpawnProbability = 0.5f;
        levels.levels = new[]
        {
            Lvl("Level1", DayNightTime.Day, true, 0, 0, 45f, false,
                Task(LevelTaskType.辐射, 10, 100), Task(LevelTaskType.建筑物, 4, 200), Task(LevelTaskType.车辆, 2, 100)),
            Lvl("Level2", DayNightTime.Night, false, 3, 1000, 30f, true,
                Task(LevelTaskType.建筑物, 3, 200), Task(LevelTaskType.车辆, 2, 100), Task(LevelTaskType.辐射, 8, 100)),
            Lvl("Level3", DayNightTime.Day, false, 6, 2000, 30f, false,
                Task(LevelTaskType.建筑物, 4, 300), Task(LevelTaskType.辐射, 12, 200), Task(LevelTaskType.车辆, 2, 100)),
        };
        Add<PersistentDataManager>(go);
        UpgradesManager upgrades = Add<UpgradesManager>(go);
        upgrades.hpStartValue = 100f;
        upgrades.hpUpgrade = Table(new[] { 100f, 120f, 140f, 160f }, 200, 400, 800);
        upgrades.hpStartUpgrade = Table(new[] { 100f, 120f, 140f, 160f }, 200, 400, 800);
        upgrades.hpRefillUpgrade = Table(new[] { 1f, 2f, 3f, 4f }, 150, 300, 600);
        upgrades.magnetUpgrade = Table(new[] { 3f, 4f, 5f, 6f }, 150, 300, 600);
        upgrades.magnetAccelUpgrade = Table(new[] { 0.2f, 0.3f, 0.4f, 0.5f }, 150, 300, 600);
        upgrades.rageUpgrade = Table(new[] { 5f, 7f, 9f }, 400, 800);
        // Buying rage also raises the breath level, so the breath values reach 6 breath + 2 rage levels.
        upgrades.firebreathUpgrade = Table(new[] { 40f, 50f, 60f, 70f, 80f, 90f, 100f, 110f, 120f }, 300, 600, 900, 1200, 1500, 1800);
        upgrades.speedUpgrade = Table(new[] { 2.5f, 2.75f, 3f, 3.25f }, 200, 400, 800);
        upgrades.timerUpgrade = Table(new[] { 0f, 5f, 10f, 15f }, 200, 400, 800);
    }

    static MonsterData Monster(string name, int stars) =>
        new MonsterData { name = name, starsToUnlock = stars, uiIcons = Sprites(name + "Icon", (int)UIPlace.Count) };

    static Level Lvl(string name, DayNightTime time, bool unlocked, int stars, int cost, float seconds, bool simplified,
        params LevelTask[] tasks) =>
        new Level
        {
            name = name, unlocked = unlocked, dayTime = time, tasks = tasks, levelTime = seconds,
            simplifiedNoEnemyTimer = simplified, unlockStarsCost = stars, unlockCost = cost, freeplayCost = 500,
            enemiesTaskReward = 100, enemiesTaskRewardHM1 = 200, enemiesTaskRewardHM2 = 300,
            allTasksReward = 300, allTasksRewardHM1 = 600, allTasksRewardHM2 = 900,
        };

    // A task: hard 1 asks two more, hard 2 four more; the rewards double and triple.
    static LevelTask Task(LevelTaskType type, int count, int reward) =>
        new LevelTask
        {
            type = type, count = count, countHM1 = count + 2, countHM2 = count + 4,
            reward = reward, rewardHM1 = reward * 2, rewardHM2 = reward * 3,
        };

    static HelperUpgradeStruct Table(float[] values, params int[] prices) =>
        new HelperUpgradeStruct { valuesArray = values, priceArray = prices };

    // The loading scene: the GameManager copy and the level loader.
    internal static void BuildLoading()
    {
        BuildManagers();
        Label("Loading", Obj("Canvas", null), "加载中...");
        Add<LevelLoader>(Obj("LevelLoader", null));
    }

    // The Des resource: the panel shown when an enemy is destroyed, with its ok button.
    internal static GameObject BuildDesPrefab()
    {
        GameObject des = Obj("Des", null);
        Add<panel>(des);
        Label("Message", des, "敌人被消灭!");
        Label("OkButton", des, "ok");
        return Prefab(des);
    }
}
