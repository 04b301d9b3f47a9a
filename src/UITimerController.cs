/*
 * Counts the level time down once per second and switches the level into its enemy phase when time
 * runs out. Start reads the level's time plus the timer upgrade bonus and resets the enemy and
 * collected-rad counts. It then starts a coroutine that calls DoUpdateTimer every second. Near the
 * end, the text turns the hurry color and blinks with a ticking sound. At zero, it shows an info
 * message, the panel and the enemies task, then counts destroyed enemies toward the win window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UITimerController : MonoBehaviour
{
    public GameObject panel;
    public UIIngameWin uiIngameWin;
    public UIIngameLose uiIngameLose;
    public Color hurryColor;

    private float m_StartTime;
    private Text timerText;
    private Animator timerAnim;
    private WaitForSeconds delay;
    private int winDelay;
    private bool endTimeShown;
    private PlayerColliderScript m_PlayerColliderScript;

    /// <summary>
    /// Set in Awake. If several instances exist, the last one to wake is kept.
    /// </summary>
    public static UITimerController instance;

    public UILevelTaskText uiLevelTask;

    /// <summary>
    /// Replaced in Start by the level's levelTime plus UpgradesManager.TimerValue.
    /// </summary>
    private float LevelTime = 300f; // 5 minutes;
    /// <summary>
    /// Seconds remaining, rewritten on every tick. It goes negative once time runs out.
    /// </summary>
    public float timerTime = 300f;
    private bool isSimplifiedNoTimer;
    private CanvasGroup canvasGroup;

    private void Awake()
    {
        instance = this;
    }

    void Start ()
    {
        canvasGroup = gameObject.transform.parent.gameObject.GetComponent<CanvasGroup>();
        if (canvasGroup == null)
            Debug.LogWarning("Game Timer don't have CanvasGroup ref");

        m_PlayerColliderScript = MonsterSelector.Player.GetComponent<PlayerColliderScript>();
             
        // Start stops here only when both end windows are missing, which skips the timer setup and
        // the coroutine.
        if (uiIngameWin == null && uiIngameLose == null)
        {
            Debug.Log("Game Timer don't have ref to GUIIngameEnd");
            return;
        }

        isSimplifiedNoTimer = LevelManager.Instance.GetCurrentLevel().simplifiedNoEnemyTimer;

        LevelTime = LevelManager.Instance.GetCurrentLevel().levelTime + UpgradesManager.instance.TimerValue;

        LevelManager.Instance.CalculateEnemies();

        LevelManager.Instance.ResetRadCollected();

        timerText = GetComponent<Text>();
        timerAnim = GetComponentInParent<Animator>();

        timerText.text = string.Empty;
        m_StartTime = Time.time;

        delay = new WaitForSeconds(1f);

        StartCoroutine(CoroutineUpdate());

        if (isSimplifiedNoTimer)
        {
            canvasGroup.alpha = 0.0f;
            canvasGroup.blocksRaycasts = false;
            canvasGroup.interactable = false;
        }
    }
	
	IEnumerator CoroutineUpdate()
    {
        while (true)
        {
            DoUpdateTimer();
            yield return delay;
        }
    }

    void DoUpdateTimer()
    {
        // Time.time follows timeScale, so the countdown stops while the game runs at a time scale
        // of zero.
        float t = Time.time - m_StartTime;

        timerTime = LevelTime - t;

        // A simplified level ends as soon as its tasks are done.
        if (isSimplifiedNoTimer)
        {
            if (LevelManager.Instance.IsLevelTasksDone())
            {
                timerTime = 0.0f;
            }
        }

        UpdateTimerText(timerTime);

        // This runs on every tick from 21 seconds down until the end is shown, so the blink
        // animation and tick sound restart each second.
        if (timerTime <= 21f && endTimeShown == false)
        {
            timerText.color = hurryColor;

            timerAnim.Play("Timer_Blink");

            SoundManager.Instance.Play("ClockTick");
        }

        if (timerTime <= 0)
        {
            // Once the win window is active, the end-of-time setup is skipped.
            if (uiIngameWin.IsActive())
                return;

            if (endTimeShown == false)
            {
                m_PlayerColliderScript.uiController.windowInfo.ShowInfo("警告,敌人来临!");

                panel.SetActive(true);

                uiLevelTask.ShowEnemiesTask();
                timerText.color = Color.white;
                timerAnim.Play("Timer_Idle");
                SoundManager.Instance.Stop("ClockTick");
                endTimeShown = true;
            }
        }
    }

    /// <summary>
    /// At zero or below, the text becomes a kill counter, such as "3 / 10". When destroyed enemies
    /// reach the count and no win window is up, the game is paused. winDelay then counts down extra
    /// ticks before the game unpauses, saves and opens the win window. With winDelay at 0, the win
    /// window opens on the first such tick.
    /// </summary>
    void UpdateTimerText(float time)
    {
        if (time <= 0)
        {
            timerText.text = LevelDataClass.enemiesDestroyed + " / " + LevelDataClass.enemiesCount;

            if (LevelDataClass.enemiesDestroyed >= LevelDataClass.enemiesCount)
                if (!uiIngameWin.IsActive())
                {
                    PritaLor.GameManager.gm.pauseMode = true;
                    if (winDelay <= 0)
                    {
                        PritaLor.GameManager.gm.pauseMode = false;
                        PersistentDataManager.Instance.Save();
                        uiIngameWin.OnInit();
                    }
                    else
                    {
                        winDelay--;
                    }
                }
        }
        else
        {
            // Example: 125.7 seconds gives minute 2 and second 5, shown as 02:05.
            int minute = (int)time / 60;
            int second = (int)time % 60;

            timerText.text = string.Format("{0:00}:{1:00}", minute, second);
        }
    }
}
