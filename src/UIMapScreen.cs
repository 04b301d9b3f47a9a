/*
 * Level map screen. Start shows cash and stars, hides the popup windows, hooks UpdateCash to shop
 * operations, refreshes the level buttons and, after a short delay, checks for a newly unlocked
 * monster. UpdateLevelButtons uses persistent level data and totalStars, which UpdateStars sets,
 * to decide which levels are open and which star marks each button shows for the three difficulty
 * tiers. Other methods call the current Android activity's ShowAD or U3DToAndroidExit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIMapScreen : MonoBehaviour
{
    public Text gameCashText;
    public Text starsText;

    public int totalStars;

    public UIWindowPlay windowPlay;
    public UIWindowLocked windowLocked;
    public UIWindowNoCoins windowNoCoins;

    public UIShopScreen windowShop;
    public UIInfoLabel windowInfo;
    public UIUpgradeScreen windowUpgrade;

    public GameObject cheatButton;
    public GameObject upgradeButton;

    public UIExclamationWidget upgradeExclamation;
    public UIExclamationWidget dailyExclamation;

    public UIMessage uiMessage;

    public UILevelButtonWidget[] levelButtons;

    void Start()
    {
        UpdateCash();
        UpdateStars();

        windowPlay.Hide();
        windowLocked.Hide();
        windowNoCoins.Hide();
        windowShop.Hide();
        // Every shop operation refreshes the coin text and the upgrade widgets.
        windowShop.onShopOperation += UpdateCash;

        UpdateLevelButtons();

        cheatButton.SetActive(false);
        StartCoroutine(MonsterUnlock());
    }

    /// <summary>
    /// Waits 0.3 s of scaled game time, then asks the game manager whether a monster became
    /// unlocked; only then does it save, show the message and call ShowAD.
    /// </summary>
    IEnumerator MonsterUnlock()
    {
        yield return new WaitForSeconds(0.3f);
        bool newMonsterUnlocked = PritaLor.GameManager.gm.UpdateMonsterUnlockStatus();
        if (newMonsterUnlocked)
        {
            PersistentDataManager.Instance.Save();
            uiMessage.ShowMessage("新的怪兽解锁");
            Debug.Log("AD");
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShowAD");
            }
        }
    }

    public void ShowWindowLocked()
    {
        windowLocked.Show();
    }

    public void UpdateLevelButtons()
    {
        PersistentLevelData[] levelData = PersistentDataManager.Instance.levelData;

        // Buttons are found among this object's children at call time rather than taken from
        // levelButtons; by default, inactive children are left out.
        UILevelButtonWidget[] widgets = GetComponentsInChildren<UILevelButtonWidget>();

        foreach (var widget in widgets)
        {
            if (widget != null)
            {
                // levelId is 1-based, so button 1 reads levelData[0].
                int index = widget.levelId - 1;

                int stars = 0;
                int starsHM1 = 0;
                int starsHM2 = 0;

                // A bad index skips that button; later buttons are still updated.
                if (index < 0 || index >= levelData.Length)
                {
                    Debug.LogWarning("No level data found for " + index);
                    continue;
                }

                // Unlocking uses totalStars from the last UpdateStars, which must run first. A level
                // saved as unlocked (coins, video or Continue) stays unlocked.
                bool unlocked = levelData[index].unlocked || LevelManager.Instance.levels[index].unlockStarsCost <= totalStars;
                widget.imgLock.SetActive(!unlocked);

                // The exclamation marks a level that stars open now but that was not yet stored as
                // unlocked; after the assignment below, it disappears on the next refresh.
                if (unlocked && !levelData[index].unlocked)
                {
                    widget.exclamationIcon.SetActive(true);
                }
                else
                {
                    widget.exclamationIcon.SetActive(false);
                }

                // A level newly meeting its star cost is marked unlocked here, but is not saved.
                levelData[index].unlocked = unlocked;
                // Counts task stars for each tier over the first four slots, skipping a tier whose
                // array is null; the star arrays need at least four entries.
                for (int i = 0; i < 4; ++i)
                {
                    if (PersistentDataManager.Instance.levelData[index].starsEarned != null && PersistentDataManager.Instance.levelData[index].starsEarned[i])
                    {
                        stars++;
                    }
                    if (PersistentDataManager.Instance.levelData[index].starsEarnedHM1 != null && PersistentDataManager.Instance.levelData[index].starsEarnedHM1[i])
                    {
                        starsHM1++;
                    }
                    if (PersistentDataManager.Instance.levelData[index].starsEarnedHM2 != null && PersistentDataManager.Instance.levelData[index].starsEarnedHM2[i])
                    {
                        starsHM2++;
                    }
                }
                // The enemy star adds a fifth possible star per tier, so each count ranges from 0
                // to 5.
                if (PersistentDataManager.Instance.levelData[index].enemyStarEarned)
                {
                    stars++;
                }
                if (PersistentDataManager.Instance.levelData[index].enemyStarEarnedHM1)
                {
                    starsHM1++;
                }
                if (PersistentDataManager.Instance.levelData[index].enemyStarEarnedHM2)
                {
                    starsHM2++;
                }

                for (int i = 0; i < 4; ++i)
                {
                    // Slot 0 of each tier holds the enemy star, and task stars fill slots 4..1 in
                    // reverse. These lines have no null check, unlike the count above.
                    widget.starsTier1[4 - i].SetActive(PersistentDataManager.Instance.levelData[index].starsEarned[i]);
                    widget.starsTier2[4 - i].SetActive(PersistentDataManager.Instance.levelData[index].starsEarnedHM1[i]);
                    widget.starsTier3[4 - i].SetActive(PersistentDataManager.Instance.levelData[index].starsEarnedHM2[i]);
                }
                // Each starsTier array therefore needs at least five entries: index 0 plus indices
                // 1 to 4.
                widget.starsTier1[0].SetActive(PersistentDataManager.Instance.levelData[index].enemyStarEarned);
                widget.starsTier2[0].SetActive(PersistentDataManager.Instance.levelData[index].enemyStarEarnedHM1);
                widget.starsTier3[0].SetActive(PersistentDataManager.Instance.levelData[index].enemyStarEarnedHM2);

                // Normal stars show only on buttons whose lock is hidden.
                widget.starsNormal.SetActive(!widget.imgLock.activeSelf);
                // Shows the player's total stars over this level's cost, such as 12/ followed by
                // 15.
                widget.starsEarnedText.text = PersistentDataManager.Instance.GetStarsCount() + "/";
                widget.starsNeededText.text = LevelManager.Instance.levels[index].unlockStarsCost + "";

                widget.starsHM1.SetActive(false);
                // The second tier row appears once normal stars reach 4 of 5, for example 3 task
                // stars plus the enemy star; the third row likewise needs 4 hard1 stars.
                if (stars >= 4)
                {
                    widget.starsHM1.SetActive(true);
                }
                widget.starsHM2.SetActive(false);
                if (starsHM1 >= 4)
                {
                    widget.starsHM2.SetActive(true);
                }
            }
        }
    }

    public void UpdateCash()
    {
        // Runs on Start and after each shop operation, so the coin text and upgrade widgets stay
        // in step.
        gameCashText.text = PersistentDataManager.Instance.coinCount + string.Empty;
        windowUpgrade.RefreshWidgets();
    }

    /// <summary>
    /// Clears the saved data and refills the initial state, then redraws cash and level buttons
    /// from it.
    /// </summary>
    public void ResetProgress()
    {
        PersistentDataManager.Instance.ResetSavedData();
        PersistentDataManager.Instance.FillInitialData();
        UpdateCash();
        UpdateLevelButtons();
    }

    public void UpdateStars()
    {
        // Stored in totalStars for the unlock test in UpdateLevelButtons.
        totalStars = PersistentDataManager.Instance.GetStarsCount();
        starsText.text = totalStars + string.Empty;
    }

    /// <summary>
    /// Calls the activity's U3DToAndroidExit; what that does is decided on the Java side.
    /// </summary>
    public void ExitGame()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("U3DToAndroidExit");
        }
    }

    public void ShowAD()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("ShowAD");
        }
    }
}
