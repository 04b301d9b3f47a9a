/*
 * Keeps one scene-wide LevelManager that holds the level list, the current level index and a
 * per-task stat counter array. Loading a level resets the stats, stores the scene name in
 * LevelLoader.levelToLoad and then opens LoadingScene. CalculateEnemies and OnCrashed keep the
 * static enemy counters in LevelDataClass up to date. IsLevelTasksDone compares the stats with the
 * current level's task thresholds for the active mode. Unlock state is written to
 * PersistentDataManager and saved right after each change.
 */
using UnityEngine;
using PritaLor;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public GameObject DestroyPanel;
    /// <summary>
    /// Listeners receive the whole stats array together with the task type whose counter was just
    /// increased.
    /// </summary>
    public delegate void OnLevelStatsChanged(int[] stats, LevelTaskType lastUpdatedStat);
    private static LevelManager _instance;

    public int initialCoinCount;

    public int enemiesSubtract;

    [SerializeField]
    public Level[] levels;
    
    public int currentLevel;
    
    /// <summary>
    /// One counter per LevelTaskType name, indexed by (int)type; Init sizes it, and loading a level
    /// zeroes it.
    /// </summary>
    public int[] stats;
    public int initialRageCount = 1;
    public int initialFirebreathCount = 3;

    [Range(0, 1f)]
    public float rageBonusSpawnProbability = 0.01f;
    [Range(0, 1f)]
    public float firebreathBonusSpawnProbability = 0.005f;

    public static OnLevelStatsChanged onLevelStatsChanged;

    public static LevelManager Instance
    {
        get
        {
            // An error is logged when no instance has run Awake, but the getter still returns null
            // to the caller.
            if (_instance == null)
            {
                Debug.LogError("LevelManager not present in the scene. Please add GameManager object");
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // A later instance destroys its whole GameObject. The warning is skipped when that object
        // also carries a GameManager.
        if (_instance != null)
        {
            if (GetComponent<GameManager>() == null)
            {
                Debug.LogWarning("More than one LevelManager in the scene");
            }
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
            _instance.Init();
        }
    }

    void Init()
    {
        // The array length follows the enum's name count, so an enum with 4 names gives 4
        // counters.
        int statsCount = System.Enum.GetNames(typeof(LevelTaskType)).Length;
        stats = new int[statsCount];
    }

    void LoadLevel(string levelName)
    {
        LevelLoader.levelToLoad = levelName;
        SceneManager.LoadScene("LoadingScene");
    }

    public void CalculateEnemies()
    {
        LevelDataClass.enemiesCount = 0;
        LevelDataClass.enemiesDestroyed = 0;
        var spawnPoints = GameObject.Find("EnemySpawnPoints");
        Level level = Instance.GetCurrentLevel();
        // A point counts when its normal flag is set in normal mode or its HM1 flag is set in
        // hard1 mode, and every point counts in hard2. Then the day or night flag can veto it: on
        // a Day level a point without activeDay is dropped, and on a Night level a point without
        // activeNight is dropped.
        foreach(EnemySpawnPoint spawnPoint in spawnPoints.transform.GetComponentsInChildren<EnemySpawnPoint>())
        {
            bool counted = false;
            if (spawnPoint.activeNormal)
            {//ordinary level
                if (LevelDataClass.levelMode == LevelModeEnum.normal) counted = true;
            }
            if (spawnPoint.activeHM1)
            {
                if (LevelDataClass.levelMode == LevelModeEnum.hard1) counted = true;
            }
            if (LevelDataClass.levelMode == LevelModeEnum.hard2) counted = true;
            if (level.dayTime == DayNightTime.Day & !spawnPoint.activeDay) counted = false;
            if (level.dayTime == DayNightTime.Night & !spawnPoint.activeNight) counted = false;

            if (counted)//add valid enemy
            {
                LevelDataClass.enemiesCount++;
            }
        }
        // Example: 12 counted points with enemiesSubtract 2 leave enemiesCount at 10.
        LevelDataClass.enemiesCount -= enemiesSubtract;
    }

    public void ResetRadCollected()
    {
        LevelDataClass.radCollected = 0;
    }


    // Called to load level without going into level loading scene
    public void LoadMenu()
    {
        SceneManager.LoadScene("MenuMap");
    }

    public bool LoadLevel(int levelIndex)
    {
        Debug.Log("AD");
        // This calls ShowTest on the current Android activity through the UnityPlayer class before
        // the index is checked, so it runs even when the index then fails.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {

            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShowTest");
            }
        }

        if (levelIndex < 0 || levelIndex >= levels.Length)
        {
            Debug.LogWarning("Level not found: " + levelIndex);
            return false;
        }

        // Stats are cleared only after the index passes the range check.
        ResetStats();

        currentLevel = levelIndex;
        LoadLevel(levels[levelIndex].name);
        return true;
    }

    public void ReloadLevel()
    {
        LoadLevel(currentLevel);
    }

    public void LoadNextLevel()
    {

        if (!LoadLevel(currentLevel + 1))
        {
            LoadMenu();
            Debug.LogWarning("No more levels, last one is " + currentLevel);
        }
        else
        {
            // After a successful load, currentLevel already points at the new level. That level is
            // marked unlocked both in levels[] and in the saved data, and the save happens only
            // when the flag changes.
            if (PersistentDataManager.Instance.levelData[currentLevel].unlocked == false)
            {
                levels[currentLevel].unlocked = true;
                PersistentDataManager.Instance.levelData[currentLevel].unlocked = true;
                PersistentDataManager.Instance.Save();
            }
        }
    }

    public Level GetCurrentLevel()
    {
        return levels[currentLevel];
    }

    private void ResetStats()
    {
        System.Array.Clear(stats, 0, stats.Length);
    }

    public void OnCrashed(LevelTaskType type)
    {
        // Only the 敌人 type instantiates the Des prefab under the Canvas, calls ShowAD on the
        // Android activity and increments enemiesDestroyed. This happens even when the timer check
        // below returns early.
        if (type==LevelTaskType.敌人)
        {
            var prefab = Resources.Load("Des");
            var panel = (GameObject)Instantiate(prefab);
            panel.transform.SetParent(GameObject.Find("Canvas").transform, false);
            Debug.Log("AD");
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {

                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ShowAD");
                }
            }
            LevelDataClass.enemiesDestroyed++;
        }
        // Do not do anything if the game is not started
        if (UITimerController.instance.timerTime <= 0f)
        {
            return;
        }

        // Task counters change only while timerTime is above zero.
        stats[(int) type]++;

        if (onLevelStatsChanged != null)
        {
            onLevelStatsChanged(stats, type);
        }
    }

    /// <summary>
    /// Tasks of type None are ignored, so a level with no other tasks counts as done. The
    /// threshold used depends on the current mode.
    /// </summary>
    public bool IsLevelTasksDone()
    {
        Level level = GetCurrentLevel();
        foreach (var task in level.tasks)
        {
            var type = task.type;
            if (type == LevelTaskType.None)
            {
                continue;
            }

            // The threshold depends on the mode: count in normal, countHM1 in hard1, countHM2 in
            // hard2. Example: in normal mode with count 5 and a stat of 4, the method returns
            // false.
            int taskStat = stats[(int) type];
            if (LevelDataClass.levelMode == LevelModeEnum.normal && taskStat < task.count)
                return false;
            if (LevelDataClass.levelMode == LevelModeEnum.hard1 && taskStat < task.countHM1)
                return false;
            if (LevelDataClass.levelMode == LevelModeEnum.hard2 && taskStat < task.countHM2)
                return false;
        }

        return true;
    }

	public void UnlockNextLevel()
	{
        // Nothing happens at the last level. Otherwise only the saved data for currentLevel + 1 is
        // unlocked, levels[] is left unchanged, and Save runs only when the flag actually changes.
        if (currentLevel + 1 >= levels.Length)
			return;

		if (PersistentDataManager.Instance.levelData[currentLevel+1].unlocked == false)
		{
			PersistentDataManager.Instance.levelData[currentLevel+1].unlocked = true;
			PersistentDataManager.Instance.Save();
		}


	}

}
