/*
 * Drives the in-level task display. Start hides all counters, then shows one per non-None task
 * with its sprite and saved star, fills each with zero progress and builds one text line per task
 * for the current mode. While enabled, UpdateValue follows LevelManager.onLevelStatsChanged to
 * refresh progress, stars and blinks, and shows the info panel once the tasks are done.
 * CheckNextTask steps the text forward, and ShowEnemiesTask swaps in the enemy goal.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UILevelTaskText : MonoBehaviour
{
    public GameObject panel;
    public Text txt;
    public BuildingsCounterWidget[] counters;

    public Text tasksText;
    public Sprite[] taskImages;

    /// <summary>
    /// Holds one display line per level task; currentTaskShow indexes it and only moves forward.
    /// </summary>
    string[] taskStringArray;
    int currentTaskShow = 0;
    private bool armyInfoShown = false;

    void Start()
    {
        for (int i = 0; i < counters.Length; i++)
        {
            counters[i].gameObject.SetActive(false);
        }

        Level cLevel = LevelManager.Instance.GetCurrentLevel();
        int taskTypesCount = Enum.GetNames(typeof(LevelTaskType)).Length; //Type count in the enum

        for (int i = 0; i < cLevel.tasks.Length; i++)
        {
            // counters[i] pairs with tasks[i], so counters must be at least as long as the level's
            // task list.
            if (cLevel.tasks[i].type != LevelTaskType.None)
            {
                counters[i].gameObject.SetActive(true);
                counters[i].imgTask.sprite = taskImages[(int)cLevel.tasks[i].type];
            }
            // This is the same first-level 辐射 case that UIIngameWin completes automatically: its
            // counter is hidden and the task text starts at the second line.
            if(i == 0 && cLevel.tasks[i].type == LevelTaskType.辐射 && LevelManager.Instance.currentLevel == 0 && LevelDataClass.levelMode == LevelModeEnum.normal)
            {
                counters[i].gameObject.SetActive(false);
                currentTaskShow = 1;
            }

            counters[i].imgStar.SetActive(
                (LevelDataClass.levelMode == LevelModeEnum.normal && PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].starsEarned[i]) ||
                (LevelDataClass.levelMode == LevelModeEnum.hard1 && PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].starsEarnedHM1[i]) ||
                (LevelDataClass.levelMode == LevelModeEnum.hard2 && PersistentDataManager.Instance.levelData[LevelManager.Instance.currentLevel].starsEarnedHM2[i])
            );
        }
        // A zero stats array fills every counter with 0/target; None as the last stat matches no
        // shown task, so nothing blinks.
        UpdateValue(new int[taskTypesCount], LevelTaskType.None);
        taskStringArray = new string[cLevel.tasks.Length];
        string taskVerb = string.Empty;
        for (int i = 0; i < taskStringArray.Length; i++)
        {
            if (cLevel.tasks[i].type == LevelTaskType.辐射)
            {
                taskVerb = "收集 ";
            }
            else
            {
                taskVerb = "摧毁 ";
            }

            int taskCount = cLevel.tasks[i].count;
            if (LevelDataClass.levelMode == LevelModeEnum.hard1)
            {
                taskCount = cLevel.tasks[i].countHM1;
            }
            if (LevelDataClass.levelMode == LevelModeEnum.hard2)
            {
                taskCount = cLevel.tasks[i].countHM2;
            }

            taskStringArray[i] = taskVerb + taskCount + " " + cLevel.tasks[i].type.ToString();
        }

        tasksText.text = taskStringArray[currentTaskShow];
        txt.text = "击中并粉碎!";
    }

    public void CheckNextTask()
    {
        // Stops at the last line; each step restarts the show animation from its beginning.
        if (currentTaskShow < taskStringArray.Length - 1)
        {
            currentTaskShow++;
            tasksText.text = taskStringArray[currentTaskShow];
            tasksText.gameObject.GetComponent<Animator>().Play("TextTaskNew_Show", -1, 0f);
        }
    }

    public void ShowEnemiesTask()
    {
        tasksText.text = "击败 " + LevelDataClass.enemiesCount + " 敌人!";
        tasksText.gameObject.GetComponent<Animator>().Play("TextTaskNew_Show", -1, 0f);
        // With all counters hidden, later blinks in UpdateValue are skipped by its activeSelf
        // check.
        for (int i = 0; i < counters.Length; i++)
        {
            counters[i].gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Pairs with OnDisable so a disabled or destroyed component stops receiving updates from
        // the static event.
        LevelManager.onLevelStatsChanged += UpdateValue;
    }

    void OnDisable()
    {
        LevelManager.onLevelStatsChanged -= UpdateValue;
    }

    /// <summary>
    /// stats is indexed by (int)LevelTaskType. Example: target 5 and a stats value of 5 show 5/5 in
    /// green with the star; going green is never undone here.
    /// </summary>
    void UpdateValue(int[] stats, LevelTaskType lastUpdatedStat)
    {
        Level cLevel = LevelManager.Instance.GetCurrentLevel();
        for (int i = 0; i < cLevel.tasks.Length; i++)
        {
            if (cLevel.tasks[i].type != LevelTaskType.None)
            {
                int taskCount = cLevel.tasks[i].count;
                if (LevelDataClass.levelMode == LevelModeEnum.hard1)
                {
                    taskCount = cLevel.tasks[i].countHM1;
                }
                if (LevelDataClass.levelMode == LevelModeEnum.hard2)
                {
                    taskCount = cLevel.tasks[i].countHM2;
                }
                counters[i].raizedCounter.text = stats[(int)cLevel.tasks[i].type] + "/" + taskCount;
                if (stats[(int)cLevel.tasks[i].type] >= taskCount)
                {
                    counters[i].raizedCounter.color = Color.green;
                    counters[i].imgStar.SetActive(true);
                }
                // Only the counter for the stat that just changed blinks, and only if it is
                // visible.
                if (cLevel.tasks[i].type == lastUpdatedStat && counters[i].gameObject.activeSelf)
                {
                    counters[i].anim.Play("Blink");
                }
            }
        }
        // IsLevelTasksDone decides completion; the flag makes the panel and info text appear once
        // even though updates keep arriving.
        if (!armyInfoShown && LevelManager.Instance.IsLevelTasksDone())
        {
            armyInfoShown = true;
            panel.SetActive(true);
            UIIngameController.instance.windowInfo.ShowInfo("做得好!\n为敌人的攻击做好准备");
        }
    }
}
