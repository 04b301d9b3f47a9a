/*
 * Window for starting an unlocked level in normal mode or one of two hard modes. Init stores the
 * level index, shows the window, and redraws the lockers and star icons from that level's
 * persisted data. Each start method sets the static LevelDataClass.levelMode and then loads the
 * level. Only the normal start first calls the Android activity's ShowAD method. UnlockPressed
 * buys freeplay with coins or opens the no-coins window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowPlay : UIBaseWindow
{
    public UIMapScreen mapscreen;
    public GameObject hardmode1Locker;
    public GameObject hardmode2Locker;
    public Text freeplayUnlockButtonText;
    public UIWindowNoCoins windowNoCoins;
    public GameObject[] starsTier1;
    public GameObject starsHM1;
    public GameObject[] starsTier2;
    public GameObject starsHM2;
    public GameObject[] starsTier3;

    /// <summary>
    /// Level index set by Init. All other methods read levels and levelData at this index.
    /// </summary>
    private int Id;

    public void Init(int id)
    {
        Id = id;
        Show();
        UpdateLockers();
        UpdateStars();
    }

    public void LevelStart()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShowAD");
            }
        }


        LevelDataClass.levelMode = LevelModeEnum.normal;
        LevelManager.Instance.LoadLevel(Id);
    }

    public void LevelStartHard1()
    {
        LevelDataClass.levelMode = LevelModeEnum.hard1;
        LevelManager.Instance.LoadLevel(Id);
    }

    public void LevelStartHard2()
    {
        LevelDataClass.levelMode = LevelModeEnum.hard2;
        LevelManager.Instance.LoadLevel(Id);
    }

    public void UnlockPressed()
    {
        if (PersistentDataManager.Instance.coinCount >= LevelManager.Instance.levels[Id].freeplayCost)
        {
            PersistentDataManager.Instance.coinCount -= LevelManager.Instance.levels[Id].freeplayCost;
            mapscreen.UpdateCash();
            PersistentDataManager.Instance.levelData[Id].freeplay = true;
            PersistentDataManager.Instance.Save();
        }
        else
        {
            windowNoCoins.Init();
        }
    }

    /// <summary>
    /// Counts normal and hard-1 stars: up to four task stars plus the enemy star, so at most five
    /// each. Hard mode 1 unlocks at four normal stars, and hard mode 2 at four hard-1 stars.
    /// Example: three task stars plus the enemy star give 4, which hides hardmode1Locker and shows
    /// starsHM1.
    /// </summary>
    void UpdateLockers()
    {
        int totalStars = 0;
        int totalStarsHM1 = 0;
        for (int i = 0; i < 4; i++)
        {
            // A null starsEarned array counts as no task stars.
            if (PersistentDataManager.Instance.levelData[Id].starsEarned != null && PersistentDataManager.Instance.levelData[Id].starsEarned[i] == true)
            {
                totalStars++;
            }
            if (PersistentDataManager.Instance.levelData[Id].starsEarnedHM1 != null && PersistentDataManager.Instance.levelData[Id].starsEarnedHM1[i] == true)
            {
                totalStarsHM1++;
            }
        }
        if (PersistentDataManager.Instance.levelData[Id].enemyStarEarned == true)
        {
            totalStars++;
        }
        if (PersistentDataManager.Instance.levelData[Id].enemyStarEarnedHM1 == true)
        {
            totalStarsHM1++;
        }
        hardmode1Locker.SetActive(totalStars < 4);
        hardmode2Locker.SetActive(totalStarsHM1 < 4);
        starsHM1.SetActive(totalStars >= 4);
        starsHM2.SetActive(totalStarsHM1 >= 4);
    }

    /// <summary>
    /// All three starsEarned arrays must be non-null with at least four entries. Each tier's icon
    /// array needs at least five elements.
    /// </summary>
    void UpdateStars()
    {
        for (int i = 0; i < 4; i++)
        {
            // Star arrays are filled in reverse, with task star i at 4 - i.
            starsTier1[4 - i].SetActive(PersistentDataManager.Instance.levelData[Id].starsEarned[i]);
            starsTier2[4 - i].SetActive(PersistentDataManager.Instance.levelData[Id].starsEarnedHM1[i]);
            starsTier3[4 - i].SetActive(PersistentDataManager.Instance.levelData[Id].starsEarnedHM2[i]);
        }
        // Element 0 holds the enemy star.
        starsTier1[0].SetActive(PersistentDataManager.Instance.levelData[Id].enemyStarEarned);
        starsTier2[0].SetActive(PersistentDataManager.Instance.levelData[Id].enemyStarEarnedHM1);
        starsTier3[0].SetActive(PersistentDataManager.Instance.levelData[Id].enemyStarEarnedHM2);
    }
}
