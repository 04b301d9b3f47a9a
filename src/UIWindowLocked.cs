/*
 * Window for a locked level. Init stores the level index, shows the window, puts the unlock coin
 * cost on the button, and shows the level's star cost minus the map's total stars. UnlockPressed
 * pays the cost from persisted coins, marks the level unlocked, saves, and refreshes the map. If
 * coins are short, it opens the no-coins window instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowLocked : UIBaseWindow
{
    public UIMapScreen mapscreen;
    public UIWindowNoCoins windowNoCoins;
    public Text levelUnlockButtonText;
    public Text unlockText;

    private int Id;

    public void Init (int id)
    {
        Id = id;
        Show();
        UpdateLocker();
        // Example: a star cost of 30 with 22 stars earned shows 8.
        unlockText.text = "赢得 " + (LevelManager.Instance.levels[Id].unlockStarsCost - mapscreen.totalStars).ToString() + " 更多的星星解锁";
    }

    public void UnlockPressed()
    {
        if (PersistentDataManager.Instance.coinCount >= LevelManager.Instance.levels[Id].unlockCost)
        {
            PersistentDataManager.Instance.coinCount -= LevelManager.Instance.levels[Id].unlockCost;
            mapscreen.UpdateCash();
            PersistentDataManager.Instance.levelData[Id].unlocked = true;
            PersistentDataManager.Instance.Save();
            mapscreen.UpdateLevelButtons();
           
            Hide();
        }
        else
        {
            windowNoCoins.Init();
        }
    }

    void UpdateLocker()
    {
        levelUnlockButtonText.text = LevelManager.Instance.levels[Id].unlockCost.ToString();
    }
}
