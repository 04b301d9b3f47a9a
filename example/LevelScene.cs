// The engine's part of starting the game: the level scenes, built in code. Level1..Level3 share one layout (the
// scripts read the level's data from LevelManager): the monster starts at the origin facing +z and walks up a street
// of buildings, cars and (hidden until the timer ends) enemies, so a started level plays by itself.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

// A level: terrain, town, enemy wave, spawn points, scenery, the in-game canvas and the monsters.
internal static class LevelScene
{
    internal static void Build()
    {
        BuildManagers();
        GameObject bullet = Trigger(Obj("Bullet", null), 0.3f);
        Add<Bullet>(bullet, b => { b.damage = 2f; b.speed = 4f; b.hitFX = Prefab(Obj("HitFX", null)); });
        Prefab(bullet);
        GameObject[] cars = { Car("CarRed"), Car("CarBlue") };
        Box(Obj("Terrain", null, new Vector3(0f, -1f, 120f)), 100f, 1f, 600f).tag = "Terrain";
        GameObject town = Obj("Town", null);
        GameObject wave = Hidden(Obj("EnemyWave", null));
        // Rows 12 units apart: a building each, two cars in the first eight, two enemies each.
        for (int row = 1; row <= 20; row++)
        {
            float z = 12f * row;
            Building(town, "Building" + row, new Vector3(0f, 0f, z));
            if (row <= 8)
            {
                CarSpot(town, "CarSpot" + row + "L", new Vector3(-3f, 0f, z + 4f), cars);
                CarSpot(town, "CarSpot" + row + "R", new Vector3(3f, 0f, z + 4f), cars);
            }
            Enemy(wave, "Enemy" + row + "L", new Vector3(-4f, 0f, z + 8f), row % 3 == 0 ? bullet : null);
            Enemy(wave, "Enemy" + row + "R", new Vector3(4f, 0f, z + 8f), null);
        }
        // Spawn points, flags as N(ormal) H(ard 1) D(ay) (nigh)T: normal counts 2 by day, 3 by night; hard 1 counts
        // 3 and 4; hard 2 (every point) 5 and 6.
        GameObject points = Obj("EnemySpawnPoints", null);
        string[] flags = { "NHDT", "N-D-", "-HDT", "-H-T", "--DT", "NH-T", "N--T", "-HD-" };
        for (int i = 0; i < flags.Length; i++)
        {
            string f = flags[i];
            Add<EnemySpawnPoint>(Obj("EnemySpawnPoint" + (i + 1), points), p =>
                { p.activeNormal = f[0] == 'N'; p.activeHM1 = f[1] == 'H'; p.activeDay = f[2] == 'D'; p.activeNight = f[3] == 'T'; });
        }
        Scenery();

        UIIngameController ui = BuildCanvas(wave);
        GameObject selector = Obj("MonsterSelector", null);
        Add<MonsterSelector>(selector);
        GameObject spawn = Obj("SpawnPoint", null, new Vector3());
        GameObject[] bonuses =
        {
            Bonus<BonusCollector>("EnergyBonus"), Bonus<RageBonusCollector>("RageBonus"), Bonus<BonusCollector>("FireBreathBonus"),
        };
        Monster(selector, "Monster0", ui, spawn, bonuses);
        Monster(selector, "Monster1", ui, spawn, bonuses);
    }

    // A monster (inactive; MonsterSelector shows the chosen one) with its scripts, body, camera, breath and AI.
    static void Monster(GameObject selector, string name, UIIngameController ui, GameObject spawn, GameObject[] bonuses)
    {
        GameObject go = Obj(name, selector, typeof(Rigidbody));
        go.tag = "Godzilla";
        Add<SphereCollider>(go).radius = 3f;
        Add<Animator>(go, a => { a.defaultState = "WalkLoop"; a.behaviours.Add(new PlayerCombat()); a.controller = MonsterController; });
        Add<SkinnedMeshRenderer>(Obj("Body", go)).material = new Material();
        Add<Camera>(Obj("Camera", go, new Vector3(0f, 6f, -10f)));
        GameObject breath = Trigger(Obj("FireBreath", go), 3f);
        breath.GetComponent<SphereCollider>().center = new Vector3(0f, 0f, 3f);
        Add<AICollider>(Trigger(Obj("AINear", go), 5f), ai => { ai.radius = 5f; ai.objects = new List<GameObject>(); });
        Add<AICollider>(Trigger(Obj("AIFar", go), 20f), ai => { ai.radius = 20f; ai.objects = new List<GameObject>(); });
        Add<PlayerCharacterControl>(go);
        Add<PlayerColliderScript>(go, p =>
        {
            p.uiController = ui;
            p.spawnPoint = spawn;
            p.fireBreath = Add<FireBreath>(breath);
            p.radiationBonusPrefab = bonuses[0];
            p.rageBonusPrefab = bonuses[1];
            p.fireBreathBonusPrefab = bonuses[2];
        });
        Add<PlayerUserControl>(go);
        Add<PlayerRageEmission>(go);
        Add<PlayerAIControl>(go).aiTimeTick = 0.1f;
        go.SetActive(false);
    }

    // The monster's animator controller: walk; attack while attacking (a new blow every 0.5 s); breathe for its time.
    static string MonsterController(Animator animator)
    {
        string state = animator.CurrentState ?? string.Empty;
        if (state == "FireBreath")
        {
            return animator.StateTime >= animator.GetFloat("FireBreathTime") ? "WalkLoop" : null;
        }
        if (animator.GetBool("IsAttacking"))
        {
            return state.StartsWith("Attack") && animator.StateTime < 0.5f ? null : "Attack" + animator.GetInteger("AttackType");
        }
        return state == "WalkLoop" ? null : "WalkLoop";
    }

    static GameObject Trigger(GameObject go, float radius)
    {
        Add<SphereCollider>(go, s => { s.isTrigger = true; s.radius = radius; });
        return go;
    }

    static GameObject Box(GameObject go, float x, float y, float z)
    {
        Add<BoxCollider>(go).size = new Vector3(x, y, z);
        return go;
    }

    static GameObject Bonus<T>(string name) where T : BonusCollector
    {
        GameObject go = Trigger(Obj(name, null), 0.5f);
        Add<T>(go);
        return Prefab(go);
    }

    // An object with a mesh (four uv points) and a renderer with its own material.
    static GameObject MeshObj(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent, typeof(MeshFilter));
        go.GetComponent<MeshFilter>().mesh = new Mesh { uv = new Vector2[4] };
        Add<Renderer>(go).material = new Material();
        return go;
    }

    // A building of 2 hit points: its roof breaks at the first blow, its walls at the last.
    static void Building(GameObject parent, string name, Vector3 position)
    {
        GameObject go = Box(Obj(name, parent, position), 8f, 6f, 6f);
        go.tag = "Building";
        Add<BuildingController>(go, b =>
        {
            b.hitPoints = 2f;
            b.destroySound = "Building_Destroy";
            b.lights = Obj("Lights", go);
            b.buildingParts = new[] { Part(go, "Roof", 1f), Part(go, "Walls", 0f) };
        });
    }

    static BuildingStruct Part(GameObject building, string name, float hpTrigger)
    {
        GameObject broken = Obj(name + "Broken", building);
        Obj("Debris", broken, typeof(Rigidbody));
        GameObject dust = Obj(name + "Dust", building);
        return new BuildingStruct { buildingMesh = MeshObj(name, building), brokenMesh = broken, buildingFX = dust, hpTrigger = hpTrigger };
    }

    // A breakable utility with its mesh, broken pieces, fire and lights.
    static UtilityController Utility(GameObject go, LevelTaskType type, int score, string sound)
    {
        go.tag = "Utility";
        GameObject broken = Obj("Broken", go);
        Obj("Debris", broken, typeof(Rigidbody));
        return Add<UtilityController>(go, u =>
        {
            u.objectType = type;
            u.scoreValue = score;
            u.destroySound = sound;
            u.buildingMesh = MeshObj("Mesh", go);
            u.brokenMesh = broken;
            u.buildingFX = Obj("Fire", go);
            u.lights = Obj("Lights", go);
        });
    }

    static GameObject Car(string name)
    {
        GameObject go = Box(Obj(name, null), 2f, 2f, 4f);
        UtilityController car = Utility(go, LevelTaskType.车辆, 10, "Car_Destroy");
        Add<CarColorRandomizer>(go).carMesh = car.buildingMesh.GetComponent<Renderer>();
        return Prefab(go);
    }

    // A place where CarRandomizer swaps its placeholder for a random car.
    static void CarSpot(GameObject parent, string name, Vector3 position, GameObject[] cars)
    {
        GameObject go = Obj(name, parent, position);
        Obj("Placeholder", go);
        Add<CarRandomizer>(go).carPrefabs = cars;
    }

    // An enemy of the wave; given a bullet, it has a turbo laser on its corner toward the street that fires at a
    // building near it.
    static void Enemy(GameObject wave, string name, Vector3 position, GameObject bullet)
    {
        GameObject go = Box(Obj(name, wave, position), 3f, 2f, 3f);
        Utility(go, LevelTaskType.敌人, 50, "Enemy_Destroy");
        if (bullet != null)
        {
            Add<TurboLaser>(Obj("TurboLaser", go, position + new Vector3(1f, 1f, -1f))).shot = bullet;
        }
    }

    // Off-street scenery: containers, a rock, water, a landing platform and a brick that falls on the terrain.
    static void Scenery()
    {
        GameObject containers = Obj("Containers", null, new Vector3(20f, 0f, 30f));
        for (int i = 1; i <= 3; i++)
        {
            MeshObj("Container" + i, containers);
        }
        Add<ContainerRandomizer>(containers);
        Add<RandomRotator>(Obj("Rock", null, new Vector3(-20f, 0f, 40f)));
        GameObject water = Obj("Water", null, new Vector3(30f, -0.5f, 60f));
        Add<Renderer>(water).material = new Material();
        Add<UVScroller>(water);
        GameObject platform = Obj("ApcPlatform", null, new Vector3(-25f, 0f, 80f));
        Add<ApcLandingPlatform>(platform, p =>
            { p.shute = Obj("Shute", platform); p.engines = new[] { Obj("Engine1", platform), Obj("Engine2", platform) }; });
        Add<BrickColliderScript>(Box(Obj("Brick", null, new Vector3(25f, 1f, 20f), typeof(Rigidbody)), 0.5f, 0.5f, 0.5f));
    }

    // The in-game canvas: HUD, task panel, timer and every window.
    static UIIngameController BuildCanvas(GameObject wave)
    {
        GameObject canvas = Obj("Canvas", null);
        GameObject hud = Obj("IngameUI", canvas);
        UIIngameController ui = Add<UIIngameController>(hud);
        ui.rageButton = CountButton("RageButton", hud, UIPlace.BtnRage);
        Add<Animator>(ui.rageButton.gameObject);
        ui.fireBreathButton = CountButton("FireBreathButton", hud, UIPlace.BtnFireBreath);
        ui.coinsText = Label("CoinsText", hud, "");
        ui.scoreText = Label("ScoreText", hud, "得分: 0");
        ui.hpBar = Add<Image>(Obj("HpBar", hud));
        ui.hpText = Label("HpText", ui.hpBar.gameObject, "");
        ui.fpsCounter = Label("FpsCounter", hud, "50 FPS").gameObject;
        Add<Animator>(ui.leftButton = Label("LeftButton", hud, "<").gameObject);
        Add<Animator>(ui.rightButton = Label("RightButton", hud, ">").gameObject);
        Labels(hud, "PauseButton", "暂停", "ShopButton", "商店");

        UILevelTaskText tasks = TaskPanel(canvas);
        Add<UITextTaskTrigger>(Obj("TaskTrigger", canvas)).levelTaskUI = tasks;
        ui.windowInfo = InfoLabel(canvas, "WindowInfo");
        ui.windowCollect = InfoLabel(canvas, "WindowCollect");
        UIIngameWin win = ui.uiIngameWin = End<UIIngameWin>(canvas, "WindowWin", "关卡结束");
        GameObject w = win.gameObject;
        win.tasksContainer = Obj("WinTasks", w);
        win.bonusText = Label("BonusText", w, "");
        win.radCollectedText = Label("RadText", w, "");
        win.totalText = Label("TotalText", w, "");
        win.totalX2Text = Label("TotalX2", w, "x2").gameObject;
        win.widgetPrefab = TaskWidgetPrefab();
        win._uILevelTaskText = tasks;
        Labels(w, "RestartButton", "重新开始", "MenuButton", "菜单", "ContinueButton", "继续", "DoubleButton", "双倍奖励");
        UIIngameLose lose = End<UIIngameLose>(canvas, "WindowLose", "失败");
        Label("ResumeButton", Window<UIIngamePause>("WindowPause", canvas, "暂停").gameObject, "继续");

        UIIngameShop shop = ui.uiShop = Window<UIIngameShop>("WindowShop", canvas, "商店");
        shop.coinsText = Label("ShopCoins", shop.gameObject, "");
        shop.windowInfo = ui.windowInfo;
        shop.tabSelector = Tabs(shop.gameObject, out GameObject ragePanel, out GameObject cashPanel);
        shop.starterBundle = Label("StarterBundle", cashPanel, "新手礼包").gameObject;
        shop.buttonCashLeft = Label("CashLeft", cashPanel, "500 能量").gameObject;
        shop.buttonCashRight = Label("CashRight", cashPanel, "5000 能量").gameObject;
        shop.windowNoCoins = Window<UIWindowNoCoins>("WindowNoCoins", canvas, "金币不足");
        shop.windowNoCoins.windowShop = shop;
        UIWindowWatchReward watch = ui.windowWatchAD = Window<UIWindowWatchReward>("WindowWatchAD", canvas, "火焰用完了");
        watch.bNum = ui.fireBreathButton.GetComponentInChildren<Text>();
        watch.askUI = Label("AskWatch", watch.gameObject, "观看视频获得 +1 火焰").gameObject;
        watch.continueUI = Label("ContinueWatch", watch.gameObject, "继续").gameObject;
        ui.windowNoVideo = Window<UINoVideo>("WindowNoVideo", canvas, "没有视频");

        GameObject timer = Obj("Timer", Obj("TimerPanel", canvas, typeof(CanvasGroup), typeof(Animator)), typeof(Text));
        Add<UITimerController>(timer, t =>
            { t.panel = wave; t.uiIngameWin = win; t.uiIngameLose = lose; t.uiLevelTask = tasks; t.hurryColor = Color.red; });
        return ui;
    }

    // A HUD button whose first child holds the "Count" text.
    static Button CountButton(string name, GameObject parent, UIPlace place)
    {
        GameObject go = Obj(name, parent);
        GameObject icon = Obj(name + "Icon", go, typeof(Image));
        Add<UIImageChanger>(icon).place = place;
        Label("Count", icon, "");
        return Add<Button>(go);
    }

    static UIInfoLabel InfoLabel(GameObject canvas, string name)
    {
        UIInfoLabel label = Window<UIInfoLabel>(name, canvas, "");
        label.infoText = Label(name + "Text", label.gameObject, "");
        return label;
    }

    // An end window with its label and its win and lose frames.
    static T End<T>(GameObject canvas, string name, string title) where T : UIIngameEnd
    {
        T window = Window<T>(name, canvas, title);
        GameObject go = window.gameObject;
        window.labelText = Label(name + "Label", go, "");
        window.frameWin = Label(name + "Won", go, "胜利!").gameObject;
        window.frameLose = Label(name + "Lost", go, "失败").gameObject;
        Add<UIImageChanger>(Obj(name + "Back", go, typeof(Image))).place = UIPlace.WndWinBack;
        return window;
    }

    // The task panel: hint, current task text, three counters and the "tasks done" panel.
    static UILevelTaskText TaskPanel(GameObject canvas)
    {
        GameObject go = Obj("LevelTasks", canvas);
        UILevelTaskText tasks = Add<UILevelTaskText>(go);
        tasks.panel = Hidden(Label("TasksDone", canvas, "任务完成!").gameObject);
        tasks.txt = Label("TaskHint", go, "");
        tasks.tasksText = Label("TaskText", go, "");
        Add<Animator>(tasks.tasksText.gameObject);
        tasks.taskImages = Sprites("Task", 11);
        tasks.counters = new BuildingsCounterWidget[3];
        for (int i = 1; i <= 3; i++)
        {
            GameObject counter = Obj("Counter" + i, go);
            tasks.counters[i - 1] = Add<BuildingsCounterWidget>(counter, c =>
            {
                c.anim = Add<Animator>(counter);
                c.imgTask = Add<Image>(Obj("CounterIcon" + i, counter));
                c.imgStar = Label("CounterStar" + i, counter, "★").gameObject;
                c.raizedCounter = Label("CounterText" + i, counter, "");
            });
        }
        return tasks;
    }

    // The results row prefab the win window fills once per task.
    static UITaskStatWidget TaskWidgetPrefab()
    {
        GameObject go = Obj("TaskStat", null);
        UITaskStatWidget widget = Add<UITaskStatWidget>(go);
        widget.taskText = Label("TaskStatText", go, "");
        widget.incomeText = Label("TaskStatIncome", go, "");
        widget.imgTask = Add<Image>(Obj("TaskStatIcon", go));
        widget.doneImage = Label("TaskDone", go, "完成").gameObject;
        widget.failedImage = Label("TaskFailed", go, "失败").gameObject;
        widget.starImage = Label("TaskStar", go, "★").gameObject;
        Prefab(go);
        return widget;
    }
}
