// The engine's part of starting the game: the map scene (MenuMap), built in code. Every object a host may call
// has a unique, readable name, and the texts show what the player would read.
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

// The map screen: level buttons, windows, shop, upgrades, daily reward, monsters, sound and cheat.
internal static class MapScene
{
    /// <summary>
    /// Builds the map screen under one root object. The order of steps matters because later
    /// objects copy fields set by earlier ones: the no-coins window comes before the shop, and the
    /// play and locked windows come before the level buttons.
    /// </summary>
    internal static void Build()
    {
        // The scene builds its own GameManager object before any map widget exists.
        BuildManagers();
        GameObject root = Obj("MapScreen", null);
        UIMapScreen map = Add<UIMapScreen>(root);
        map.gameCashText = Label("CashText", root, "");
        map.starsText = Label("StarsText", root, "");
        map.windowInfo = Window<UIInfoLabel>("WindowInfo", root, "");
        map.windowInfo.infoText = Label("InfoText", map.windowInfo.gameObject, "");
        // The true argument makes this window start active, as the shop, play and locked windows
        // do; the other windows use Window's default and start inactive. The window is built
        // before Shop, which copies map.windowNoCoins into the shop, so moving this line later
        // would hand the shop a null.
        map.windowNoCoins = Window<UIWindowNoCoins>("WindowNoCoins", root, "金币不足", true);
        map.windowShop = Shop(root, map);
        // The shop and the no-coins window point at each other, so this back link can only be set
        // once both exist.
        map.windowNoCoins.windowShop = map.windowShop;
        // PlayWindow reads map.windowNoCoins, so it has to come after that window.
        map.windowPlay = PlayWindow(root, map);
        map.windowLocked = Window<UIWindowLocked>("WindowLocked", root, "关卡锁定", true);
        map.windowLocked.mapscreen = map;
        map.windowLocked.windowNoCoins = map.windowNoCoins;
        map.windowLocked.unlockText = Label("UnlockText", map.windowLocked.gameObject, "");
        map.windowLocked.levelUnlockButtonText = Label("UnlockButton", map.windowLocked.gameObject, "");

        // The ScrollRect is added when the object is created; the scroll arrows and the three
        // level buttons are its children.
        GameObject scroller = Obj("LevelScroller", root, typeof(ScrollRect));
        ContentScrollerWidget scroll = Add<ContentScrollerWidget>(scroller);
        scroll.gridScrollLeft = Label("ScrollLeftButton", scroller, "<").gameObject;
        scroll.gridScrollRight = Label("ScrollRightButton", scroller, ">").gameObject;
        // LevelButton copies map.windowPlay and map.windowLocked into each button, so this line
        // must stay after both windows are assigned. Ids 1 to 3 give LevelButton1..LevelButton3.
        map.levelButtons = new[] { LevelButton(scroller, 1, map), LevelButton(scroller, 2, map), LevelButton(scroller, 3, map) };

        map.upgradeButton = Label("UpgradeButton", root, "升级").gameObject;
        map.upgradeExclamation = Add<UIExclamationWidget>(Label("UpgradeExclamation", map.upgradeButton, "!").gameObject);
        map.windowUpgrade = Window<UIUpgradeScreen>("WindowUpgrade", root, "升级");
        // The container must exist before the Upgrade calls below, which parent each widget to it.
        map.windowUpgrade.upgradeContainer = Obj("Upgrades", map.windowUpgrade.gameObject);
        // Only magnet and speed get a start and max. Magnet's 3 to 6 matches the magnet table's
        // 3..6 values. Speed's 100 to 130 is the speed table's 2.5..3.25 taken as percent of its
        // first value: 3.25 / 2.5 = 1.3, or 130.
        Upgrade<UpgradeHp>(map, "生命", "HP", 0, 0);
        Upgrade<UpgradeRage>(map, "愤怒", "", 0, 0);
        Upgrade<UpgradeFirebreath>(map, "火焰", "", 0, 0);
        Upgrade<UpgradeHpRefill>(map, "回复", "", 0, 0);
        Upgrade<UpgradeMagnet>(map, "磁铁", "米", 3, 6);
        Upgrade<UpgradeSpeed>(map, "速度", "%", 100, 130);
        Upgrade<UpgradeTimer>(map, "时间", "", 0, 0);

        GameObject daily = Label("DailyRewardButton", root, "每日奖励").gameObject;
        map.dailyExclamation = Add<UIExclamationWidget>(Label("DailyExclamation", daily, "!").gameObject);
        // The controller sits on the button object itself. Its cooldown text is a child of the
        // lock image, so hiding the lock also hides the cooldown.
        DailyRewardController controller = Add<DailyRewardController>(daily);
        controller._uiMapScreen = map;
        controller.lockImage = Obj("DailyLock", daily, typeof(Image));
        controller.cooldownText = Label("DailyCooldown", controller.lockImage, "");
        DailyWindow(root, map);

        map.uiMessage = Window<UIMessage>("Message", root, "");
        map.uiMessage.text = Label("MessageText", map.uiMessage.gameObject, "");
        // The chained assignment stores the one MonsterScreen object both in the message window
        // and in the local used below.
        GameObject monsters = map.uiMessage.GUIMonsterScreen = Obj("MonsterScreen", root);
        // Index 0 and 1 follow the order of the two MonsterData entries set in BuildManagers. The
        // "5 ★" caption matches Kaiju's starsToUnlock of 5.
        Add<UIMonsterScreen>(monsters).buttons =
            new[] { MonsterButton(monsters, 0, "哥斯拉"), MonsterButton(monsters, 1, "怪兽 2 (5 ★)") };
        Add<UIImageChanger>(Obj("MonsterIcon", monsters, typeof(Image))).place = UIPlace.IcoProgress;

        GameObject sound = Label("SoundToggle", root, "声音").gameObject;
        UISoundToggle toggle = Add<UISoundToggle>(sound);
        toggle.soundOn = Label("SoundOn", sound, "静音").gameObject;
        toggle.soundOff = Label("SoundOff", sound, "有声").gameObject;
        map.cheatButton = Label("CheatButton", root, "+5000").gameObject;
        Add<CheatModeEnabler>(Obj("CheatModeEnabler", root)).cheatButton = map.cheatButton;
        UIBaseWindow comingSoon = Window<UIBaseWindow>("WindowComingSoon", root, "即将推出");
        Add<UIComingSoonButtonWidget>(Label("ComingSoonButton", root, "更多关卡").gameObject).windowComingSoon = comingSoon;
        Add<SetCanvasBounds>(Obj("SafeArea", root, typeof(RectTransform)));
        UIIAPListener iap = Add<UIIAPListener>(Obj("IAPListener", root));
        iap.windowInfo = map.windowInfo;
        iap.gameCashText = map.gameCashText;
        Add<ShowADBanner>(Obj("AdBanner", root));
        // The arguments pair up as name, text, so this adds two labels.
        Labels(root, "ResetButton", "重置进度", "ExitButton", "退出");
    }

    // One level button with its label, lock (with the stars earned and needed), new-level mark and three star rows.
    static UILevelButtonWidget LevelButton(GameObject parent, int id, UIMapScreen map)
    {
        // The Button is added at creation, so the GetComponent below finds it.
        GameObject go = Obj("LevelButton" + id, parent, typeof(Button));
        UILevelButtonWidget w = Add<UILevelButtonWidget>(go);
        w.levelId = id;
        w.btnPlay = go.GetComponent<Button>();
        w.textId = Label("LevelLabel" + id, go, "");
        w.windowPlay = map.windowPlay;
        w.windowLocked = map.windowLocked;
        // The earned and needed star texts are children of the lock label, so they show only while
        // the lock does.
        w.imgLock = Label("Lock" + id, go, "锁定").gameObject;
        w.starsEarnedText = Label("StarsEarned" + id, w.imgLock, "");
        w.starsNeededText = Label("StarsNeeded" + id, w.imgLock, "");
        w.exclamationIcon = Label("NewLevel" + id, go, "!").gameObject;
        // Stars makes five "★" texts under the given parent. The inner assignment stores the row's
        // parent in starsNormal, and the outer one stores the five stars in starsTier1. The same
        // holds for the two hard rows.
        w.starsTier1 = Stars(w.starsNormal = Obj("Stars", go));
        w.starsTier2 = Stars(w.starsHM1 = Obj("StarsHard1", go));
        w.starsTier3 = Stars(w.starsHM2 = Obj("StarsHard2", go));
        return w;
    }

    /// <summary>
    /// The play window starts active. Unlike LevelButton, its normal-row parent is not stored, only
    /// its five stars.
    /// </summary>
    static UIWindowPlay PlayWindow(GameObject root, UIMapScreen map)
    {
        UIWindowPlay play = Window<UIWindowPlay>("WindowPlay", root, "开始关卡", true);
        GameObject go = play.gameObject;
        play.mapscreen = map;
        play.windowNoCoins = map.windowNoCoins;
        Labels(go, "PlayNormal", "普通", "PlayHard1", "困难 1", "PlayHard2", "困难 2");
        play.hardmode1Locker = Label("Hard1Locked", go, "困难 1 锁定").gameObject;
        play.hardmode2Locker = Label("Hard2Locked", go, "困难 2 锁定").gameObject;
        // The 500 shown matches the freeplayCost that Scenes.Lvl gives every level.
        play.freeplayUnlockButtonText = Label("FreeplayButton", go, "自由模式 500");
        play.starsTier1 = Stars(Obj("Stars", go));
        play.starsTier2 = Stars(play.starsHM1 = Obj("StarsHard1", go));
        play.starsTier3 = Stars(play.starsHM2 = Obj("StarsHard2", go));
        return play;
    }

    // The shop: a rage tab (coins for rage) and a cash tab (the real-money offers); Cheat5000Rads is here too.
    static UIShopScreen Shop(GameObject root, UIMapScreen map)
    {
        UIShopScreen shop = Window<UIShopScreen>("WindowShop", root, "商店", true);
        shop.windowNoCoins = map.windowNoCoins;
        shop.windowInfo = map.windowInfo;
        Add<UIImageChanger>(Obj("ShopRageIcon", shop.gameObject, typeof(Image))).place = UIPlace.IcoShopRage1;
        // Tabs builds the rage and cash toggles and panels. The cash offers below are placed under
        // the cash panel it returns.
        shop.tabSelector = Tabs(shop.gameObject, out GameObject ragePanel, out GameObject cashPanel);
        shop.starterBundle = Label("StarterBundle", cashPanel, "新手礼包").gameObject;
        // Each price text is a child of the offer it prices, so it shares that offer's visibility.
        shop.priceStarter = Label("PriceStarter", shop.starterBundle, "¥6");
        shop.buttonCashLeft = Label("CashLeft", cashPanel, "500 能量").gameObject;
        shop.price500 = Label("Price500", shop.buttonCashLeft, "¥1");
        shop.buttonCashRight = Label("CashRight", cashPanel, "5000 能量").gameObject;
        shop.price5000 = Label("Price5000", shop.buttonCashRight, "¥12");
        // The CashMiddle offer is made inline only as the parent of its price and is not stored on
        // the shop.
        shop.price2000 = Label("Price2000", Label("CashMiddle", cashPanel, "2000 能量").gameObject, "¥6");
        return shop;
    }

    // One upgrade widget, named after its script, with its texts, progress bar and buy button.
    static void Upgrade<T>(UIMapScreen map, string title, string desc, int start, int max) where T : UIBuyUpgradeWidget
    {
        // Every object is named after the widget type, e.g. UpgradeHp, UpgradeHpTitle,
        // UpgradeHpBuy and UpgradeHpPrice, so each of the seven widgets gets unique names.
        string name = typeof(T).Name;
        GameObject go = Obj(name, map.windowUpgrade.upgradeContainer);
        T w = Add<T>(go);
        Label(name + "Title", go, title);
        w.uiMapScreen = map;
        w.valueDesc = desc;
        w.valueStart = start;
        w.valueMax = max;
        w.levelText = Label(name + "Level", go, "");
        w.valueText = Label(name + "Value", go, "");
        w.valueAddText = Label(name + "Next", go, "");
        w.progressImage = Add<Image>(Obj(name + "Progress", go));
        // The price text is a child of the buy button.
        w.buyButton = Add<Button>(Obj(name + "Buy", go));
        w.priceText = Label(name + "Price", w.buyButton.gameObject, "");
    }

    // The daily reward window with its seven day widgets (days 0..6).
    static void DailyWindow(GameObject root, UIMapScreen map)
    {
        // The window starts inactive. Its collect button is a plain label with no script.
        UIDailyReward window = Window<UIDailyReward>("WindowDailyReward", root, "每日奖励");
        window._uiMapScreen = map;
        window.rewardsContainer = Obj("Days", window.gameObject);
        Label("CollectButton", window.gameObject, "领取");
        // The loop counts 1 to 7 for the object names, and the widget's day field is one less. For
        // example, Day3 gets day 2, giving days 0 to 6.
        for (int day = 1; day <= 7; day++)
        {
            UIDailyRewardWidget w = Add<UIDailyRewardWidget>(Obj("Day" + day, window.rewardsContainer));
            w.day = day - 1;
            w.frame_ac = Label("Today" + day, w.gameObject, "今天").gameObject;
            w.frame_in = Obj("Frame" + day, w.gameObject);
            w.checkMark = Label("Taken" + day, w.gameObject, "✓").gameObject;
            w.dayText = Label("DayText" + day, w.gameObject, "");
            w.valueText = Label("DayValue" + day, w.gameObject, "");
            w.colorTaken = Color.green;
            w.colorCurrent = Color.yellow;
            w.colorNext = Color.white;
        }
    }

    /// <summary>
    /// Index 0 and 1 give MonsterButton0 and MonsterButton1, each with a MonsterName label holding
    /// the caption.
    /// </summary>
    static Button MonsterButton(GameObject parent, int index, string text)
    {
        GameObject go = Obj("MonsterButton" + index, parent);
        Label("MonsterName" + index, go, text);
        return Add<Button>(go);
    }
}
