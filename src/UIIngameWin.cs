/*
 * Win screen that turns the level result into rewards. OnInit runs FillTasks before the base
 * setup. FillTasks builds one widget per level task plus one for the enemy task, and marks earned
 * stars for the current mode in PersistentDataManager. It then sums task, enemy, all-tasks bonus
 * and collected radiation into rewardTotal, adds that to coinCount and saves. A finished rewarded
 * video adds rewardTotal once more and sets skipInterstitialOnce, and two flags let ShowX2Text
 * wait for the video result before it shows the doubled total.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIIngameWin : UIIngameEnd
{
    public UITaskStatWidget widgetPrefab;
    public GameObject tasksContainer;

    public Text bonusText;
    public Text radCollectedText;
    public Text totalText;
    public GameObject totalX2Text;

    public UILevelTaskText _uILevelTaskText;

    /// <summary>
    /// Coins granted by the last FillTasks call; the rewarded-video bonus and the doubled total
    /// text reuse it.
    /// </summary>
    private int rewardTotal;

    /// <summary>
    /// Must run once per shown result, because each call appends new widgets under tasksContainer
    /// and adds rewardTotal to coinCount again. Example: tasks rewarding 100 and 50 both done,
    /// enemy reward 200 done, a bonus of 300 and 40 radiation give 100+50+200+300+40 = 690 coins.
    /// </summary>
    public void FillTasks()
    {
        int tasksDone = 0;
        rewardTotal = 0;
        int bonusReward = 0;
        Level level = LevelManager.Instance.GetCurrentLevel();
        int tasksCount = level.tasks.Length;

        string taskDescription;
        string taskReward;

        for (int i = 0; i < tasksCount; i++)
        {
            int count = 0;
            // The target count depends on the mode; an unknown mode logs a warning and leaves
            // count at 0, and the reward switch below then adds nothing.
            switch (LevelDataClass.levelMode)
            {
                case LevelModeEnum.normal:
                    count = level.tasks[i].count;
                    break;
                case LevelModeEnum.hard1:
                    count = level.tasks[i].countHM1;
                    break;
                case LevelModeEnum.hard2:
                    count = level.tasks[i].countHM2;
                    break;
                default:
                    Debug.LogWarning("Bad level mode: " + LevelDataClass.levelMode);
                    break;
            }
            LevelTaskType type = level.tasks[i].type;
            UITaskStatWidget widget = Instantiate(widgetPrefab);
            string mode = string.Empty;
            // Chooses the verb shown before the count; an unlisted type logs a warning and keeps
            // an empty verb.
            switch (type)
            {
                case LevelTaskType.建筑物:
                    mode = "摧毁";
                    break;
                case LevelTaskType.车辆:
                    mode = "摧毁";
                    break;
                case LevelTaskType.飞机:
                    mode = "击落";
                    break;
                case LevelTaskType.船:
                    mode = "摧毁";
                    break;
                case LevelTaskType.卡车:
                    mode = "摧毁";
                    break;
                case LevelTaskType.起重机:
                    mode = "摧毁";
                    break;
                case LevelTaskType.油箱:
                    mode = "推翻";
                    break;
                case LevelTaskType.敌人:
                    mode = "打败";
                    break;
                case LevelTaskType.辐射:
                    mode = "收集";
                    break;
                case LevelTaskType.燃气:
                    mode = "摧毁";
                    break;
                default:
                    Debug.LogWarning("Bad task type: " + type);
                    break;
            }
            // The text reads verb, count, then the enum name of the type; for example, a count of
            // 5 puts 5 between the verb and the type name, separated by spaces.
            taskDescription = string.Format("{0} {1} {2}", mode, count, type);
            // taskImages is indexed by the enum's integer value, so it must hold a sprite for
            // every task type, in enum order.
            widget.imgTask.sprite = _uILevelTaskText.taskImages[(int)type];
            // Every widget starts as failed (red, no done mark, reward " 0") and is switched to
            // done below.
            widget.taskText.color = Color.red;
            widget.doneImage.SetActive(false);
            taskReward = " 0";
            // On level index 0 in normal mode, a first task of type 辐射 is replaced by a fixed
            // label with count 0, so any stat of 0 or more completes it. UILevelTaskText hides the
            // same task's counter.
            if (i == 0 && type == LevelTaskType.辐射 && LevelManager.Instance.currentLevel == 0 && LevelDataClass.levelMode == LevelModeEnum.normal)
            {
                count = 0;
                taskDescription = "关卡完成";
            }
            // stats is indexed by task type, so two tasks of the same type are checked against the
            // same total.
            if (LevelManager.Instance.stats[(int)type] >= count)
            {
                widget.doneImage.SetActive(true);
                widget.failedImage.SetActive(false);
                // Stars are only ever set to true here, so a star from an earlier run stays; the
                // reward, however, is granted only when the task is met in this run.
                switch (LevelDataClass.levelMode)
                {
                    case LevelModeEnum.normal:
                        PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].starsEarned[i] = true;
                        taskReward = " " + level.tasks[i].reward;
                        rewardTotal += level.tasks[i].reward;
                        break;
                    case LevelModeEnum.hard1:
                        PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].starsEarnedHM1[i] = true;
                        taskReward = " " + level.tasks[i].rewardHM1;
                        rewardTotal += level.tasks[i].rewardHM1;
                        break;
                    case LevelModeEnum.hard2:
                        PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].starsEarnedHM2[i] = true;
                        taskReward = " " + level.tasks[i].rewardHM2;
                        rewardTotal += level.tasks[i].rewardHM2;
                        break;
                }
                widget.taskText.color = Color.green;
                widget.incomeText.color = Color.green;
                tasksDone++;
            }
            // The star shows the saved flag, not this run's outcome, so a failed task can still
            // show a star earned before.
            switch (LevelDataClass.levelMode)
            {
                case LevelModeEnum.normal:
                    widget.starImage.SetActive(PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].starsEarned[i]);
                    break;
                case LevelModeEnum.hard1:
                    widget.starImage.SetActive(PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].starsEarnedHM1[i]);
                    break;
                case LevelModeEnum.hard2:
                    widget.starImage.SetActive(PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].starsEarnedHM2[i]);
                    break;
            }
            widget.taskText.text = taskDescription;
            widget.incomeText.text = taskReward;
            // worldPositionStays false keeps the prefab's local layout inside the container.
            widget.transform.SetParent(tasksContainer.transform, false);
        }
        // Counts the enemy task added below, so the bonus needs every level task and the enemy
        // task done.
        tasksCount++;
        UITaskStatWidget enemiesWidget = Instantiate(widgetPrefab);
        taskDescription = "击败 " + LevelDataClass.enemiesCount + " 敌人";
        // The enemy widget always uses the enemy task sprite.
        enemiesWidget.imgTask.sprite = _uILevelTaskText.taskImages[(int)LevelTaskType.敌人];
        enemiesWidget.doneImage.SetActive(false);
        enemiesWidget.taskText.color = Color.red;
        taskReward = " 0";
        // This is the same test UIIngameEnd.OnInit uses to decide a win.
        if (LevelDataClass.enemiesDestroyed >= LevelDataClass.enemiesCount)
        {
            enemiesWidget.doneImage.SetActive(true);
            enemiesWidget.failedImage.SetActive(false);
            switch (LevelDataClass.levelMode)
            {
                case LevelModeEnum.normal:
                    PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].enemyStarEarned = true;
                    taskReward = " " + level.enemiesTaskReward;
                    rewardTotal += level.enemiesTaskReward;
                    break;
                case LevelModeEnum.hard1:
                    PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].enemyStarEarnedHM1 = true;
                    taskReward = " " + level.enemiesTaskRewardHM1;
                    rewardTotal += level.enemiesTaskRewardHM1;
                    break;
                case LevelModeEnum.hard2:
                    PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].enemyStarEarnedHM2 = true;
                    taskReward = " " + level.enemiesTaskRewardHM2;
                    rewardTotal += level.enemiesTaskRewardHM2;
                    break;
            }
            enemiesWidget.taskText.color = Color.green;
            enemiesWidget.incomeText.color = Color.green;
            tasksDone++;
        }
        switch (LevelDataClass.levelMode)
        {
            case LevelModeEnum.normal:
                enemiesWidget.starImage.SetActive(PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].enemyStarEarned);
                break;
            case LevelModeEnum.hard1:
                enemiesWidget.starImage.SetActive(PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].enemyStarEarnedHM1);
                break;
            case LevelModeEnum.hard2:
                enemiesWidget.starImage.SetActive(PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].enemyStarEarnedHM2);
                break;
        }
        enemiesWidget.taskText.text = taskDescription;
        enemiesWidget.incomeText.text = taskReward;
        enemiesWidget.transform.SetParent(tasksContainer.transform, false);
        // Bonus for completing all tasks; for example, 3 level tasks plus the enemy task give
        // tasksCount 4, so all four must be done.
        if (tasksDone >= tasksCount)
        {
            switch (LevelDataClass.levelMode)
            {
                case LevelModeEnum.normal:
                    bonusReward = level.allTasksReward;
                    break;
                case LevelModeEnum.hard1:
                    bonusReward = level.allTasksRewardHM1;
                    break;
                case LevelModeEnum.hard2:
                    bonusReward = level.allTasksRewardHM2;
                    break;
            }
            bonusText.color = Color.green;
        }
        bonusText.text = "额外奖励: " + bonusReward;
        rewardTotal += bonusReward;

        radCollectedText.text = "能量收集: " + LevelDataClass.radCollected;
        // radCollected is added to the total unchanged.
        rewardTotal += LevelDataClass.radCollected;
        if (LevelDataClass.radCollected > 0) radCollectedText.color = Color.green;

        if (rewardTotal > 0) totalText.color = Color.green;
        totalText.text = "总计: " + rewardTotal;
        totalX2Text.SetActive(false);

        // Coins are credited at once; the player's coin display is refreshed only if the player
        // has a PlayerColliderScript.
        PersistentDataManager.Instance.coinCount += rewardTotal;
        PlayerColliderScript playerColliderScript = MonsterSelector.Player.GetComponent<PlayerColliderScript>();
        if (playerColliderScript != null)
        {
            playerColliderScript.UpdateCoins();
        }
        PersistentDataManager.Instance.Save();
    }

    /// <summary>
    /// Fills and saves the rewards before the base OnInit shows the window and picks the win or
    /// lose frame.
    /// </summary>
    public override void OnInit()
    {
        FillTasks();
        base.OnInit();
    }

    /// <summary>
    /// Each enable of this object calls the activity's ShowAD.
    /// </summary>
    void OnEnable()
    {
        Debug.Log("zzzzzzzzzzzzz");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("ShowAD");
        }
    }

    void OnDisable()
    {
       
    }

    public void OnRewardedWatchClick()
    {
       
    }

    /// <summary>
    /// ShowX2Text waits while this is true; both rewarded-video callbacks clear it.
    /// </summary>
    bool waitForRewardedVideoResultFlag = false;
    bool isRewardedVideoWatched = true;

    /// <summary>
    /// Polls once per real-time second, unaffected by Time.timeScale, until a video callback
    /// arrives; if the video counts as watched it shows double the total, so 690 becomes 1380.
    /// </summary>
    IEnumerator ShowX2Text()
    {
        while (waitForRewardedVideoResultFlag)
        {
            print("ShowX2Text tick");
            yield return new WaitForSecondsRealtime(1f);
        }

        print("ShowX2Text waiting done");

        if (isRewardedVideoWatched)
        {
            print("X2 radiation text");
            totalText.text = "总计: " + rewardTotal * 2;
            totalX2Text.SetActive(true);
        }
    }

    /// <summary>
    /// A closed video counts as watched only if isFinished is true; either way the wait ends.
    /// </summary>
    public void OnRewardedVideoClosed(bool isFinished)
    {
        isRewardedVideoWatched = isFinished;
        waitForRewardedVideoResultFlag = false;
    }

    /// <summary>
    /// Adds rewardTotal a second time, so the player ends up with double the level's reward. It
    /// also sets skipInterstitialOnce, so the next OnLevelFinish saves but skips its ShowAD call.
    /// </summary>
    public void OnRewardedVideoFinished()
    {
        //Bonus
        print("X2 radiation bonus!");
        PersistentDataManager.Instance.coinCount += rewardTotal;
        PersistentDataManager.Instance.Save();
        isRewardedVideoWatched = true;
        waitForRewardedVideoResultFlag = false;
        print("skipInterstitialOnce = true");
        skipInterstitialOnce = true;
    }
}
