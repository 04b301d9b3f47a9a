using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PritaLor;
using UnityEngine.Analytics;

/// <summary>
/// Class to persistantly save data of the game and load it at start
/// </summary>
public class PersistentDataManager : MonoBehaviour
{

    /// <summary>
    /// Fields that need to be saved
    /// </summary>

    [HideInInspector] public int selectedMonster = 1;
    /// <summary>
    /// Every public field here goes into state.json through JsonUtility; renaming one drops its
    /// saved value.
    /// </summary>
    [HideInInspector] public int coinCount;
    [HideInInspector] public int rageCount;
    [HideInInspector] public int firebreathCount;
    [HideInInspector] public int timesLaunched;
    [HideInInspector] public bool soundMuted;

    [HideInInspector] public bool starterPackPurchased;
    [HideInInspector] public PersistentLevelData[] levelData;
    [HideInInspector] public PersistentGodzillaStats godzillaStats;
    [HideInInspector] public DailyRewardStruct dailyReward;
    [HideInInspector] public PersistentMonsterData[] persistentMonsterData; //this one is determined by monsterData length

    [HideInInspector] public bool version_2_0_0;


    /// <summary>
    /// Singleton instance of this class
    /// </summary>
    private static PersistentDataManager _instance;
    private string fileName;

    /// <summary>
    /// Global instance. Should always be used instead of a new one
    /// </summary>
    public static PersistentDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.LogError("PersistentDataManager not present in the scene. Please add GameManager object");
            }
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance != null)
        {
            if (GetComponent<GameManager>() == null)
            {
                Debug.LogWarning("More than one PersistentDataManager in the scene");
            }
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
            // fileName must be set before Load and FillInitialData, since both read the file path.
            fileName = Application.persistentDataPath + "/state.json";

            Load();
            // Runs after Load so level and monster arrays are resized to the current scene data. A
            // save with more entries is truncated, and one with fewer is padded with default
            // entries.
            FillInitialData();
        }
    }

    /// <summary>
    /// Called to set default monster properties taking level data and initial upgrades into account
    /// </summary>
    public void FillInitialData()
    {
        // Needs a PritaLor.GameManager and a LevelManager already in the scene.
        GameManager gameManager = FindObjectOfType<GameManager>();

        LevelManager levelManager = FindObjectOfType<LevelManager>();

        Level[] levels = levelManager.levels;

        Array.Resize(ref levelData, levels.Length);
        Array.Resize(ref persistentMonsterData, gameManager.monsterData.Length);

        // Older saves may lack star arrays; each is filled with five false slots so the star loops
        // can index them.
        // This runs after the resize, so padded entries get them too.
        for (int i = 0; i < levelData.Length; i++)
        {
            if (levelData[i].starsEarned == null)
            {
                levelData[i].starsEarned = new bool[5];
            }
            if (levelData[i].starsEarnedHM1 == null)
            {
                levelData[i].starsEarnedHM1 = new bool[5];
            }
            if (levelData[i].starsEarnedHM2 == null)
            {
                levelData[i].starsEarnedHM2 = new bool[5];
            }
        }

        // The file exists only after Save, and nothing here saves, so these defaults are reapplied
        // on every start until Save runs.
        if (IsDataSaved() == false) //first launch
        {
            rageCount = levelManager.initialRageCount;
            firebreathCount = levelManager.initialFirebreathCount;
            coinCount = levelManager.initialCoinCount;
            starterPackPurchased = false;
            soundMuted = false;

            godzillaStats.firebreathLevel = 0;
            godzillaStats.hpLevel = 0;
            godzillaStats.magnetLevel = 0;
            godzillaStats.rageLevel = 0;
            godzillaStats.speedLevel = 0;
            godzillaStats.timerLevel = 0;
            godzillaStats.hpRefillLevel = 0;

            // Overrides the field initializer of 1, so a first launch always starts on monster 0.
            selectedMonster = 0;

            for (int i = 0; i < levels.Length; i++)
            {
                // Five slots per mode: three normal stars plus two secret-stage stars.
                Array.Resize(ref levelData[i].starsEarned, 5);//normal stars 3 + secret stage 2
                Array.Resize(ref levelData[i].starsEarnedHM1, 5);
                Array.Resize(ref levelData[i].starsEarnedHM2, 5);

                levelData[i].unlocked = levels[i].unlocked;
                levelData[i].freeplay = levels[i].freeplay;
            }

            gameManager.UpdateMonsterUnlockStatus();
        }
        else
        {
            // Counted in memory only; it persists on the next Save.
            timesLaunched += 1;
        }

        var parameters = new Dictionary<string, object>();
        parameters["rage_count"] = rageCount;
        parameters["firebreath_count"] = firebreathCount;
        // Sent on every start of the surviving instance, first launch included.
        AnalyticsEvent.Custom("game_start", parameters);
    }

    /// <summary>
    /// Save the file inside persistantDataPath
    /// </summary>
    public void Save()
    {
        //Serializes to JSON and saves file

        string json = JsonUtility.ToJson(this);
        File.WriteAllText(fileName, json);
    }

    /// <summary>
    /// Load file from persistantDataPath
    /// </summary>
    public void Load()
    {
        //Loads save file if there is one (saved with JSON)

        if (!System.IO.File.Exists(fileName))
            return;

        string json = string.Empty;
        try
        {
            json = System.IO.File.ReadAllText(fileName);
        }
        catch (Exception)
        {
            Debug.Log("Persistent data missing");
        }

        if (json != string.Empty)
        {
            try
            {
                // Overwrites only the fields present in the JSON; fields missing from an older
                // save keep their current values.
                JsonUtility.FromJsonOverwrite(json, this);
            }
            catch (Exception)
            {
                Debug.Log("Persistent data corrupted");
            }
        }

    }

    /// <summary>
    /// Reset clears file data from persistantDataPath
    /// </summary>
    public void ResetSavedData()
    {
        if (System.IO.File.Exists(fileName))
        {
            File.Delete(fileName);
        }
    }

    public bool IsDataSaved()
    {
        return File.Exists(fileName);
    }

	public int GetStarsCount()
	{
		int count = 0;

		// Sums every true star flag over the three modes plus each per-mode enemy star. Example: 2
		// normal stars and 1 hard1 enemy star give 3.
		for (int i = 0; i < levelData.Length; i++)
		{
			if (levelData[i].starsEarned != null)
			{
				for (int j = 0; j < levelData[i].starsEarned.Length; j++)
				{
					if (levelData[i].starsEarned[j]) count += 1;
					if (levelData[i].starsEarnedHM1[j]) count += 1;
					if (levelData[i].starsEarnedHM2[j]) count += 1;
				}
			}
			if (levelData[i].enemyStarEarned) count += 1;
			if (levelData[i].enemyStarEarnedHM1) count += 1;
			if (levelData[i].enemyStarEarnedHM2) count += 1;
			
		}

		return count;
	}
    
}
