/*
 * Window offering a rewarded video. OnWatchClick calls the Android activity's Add1Video method,
 * and the reward callbacks add one firebreath to the persisted count and save.
 * OnRewardedVideoPlusFirebreath starts a half-second delay; when Update has counted it down, the
 * continue UI appears. OnRewardedVideoClosed sets a flag that makes Update hide the window and
 * reset it to the ask view.
 */
using UnityEngine;

public class UIWindowWatchReward : UIBaseWindow
{
    public UnityEngine.UI.Text bNum;
    public GameObject askUI;
    public GameObject continueUI;

    private bool shouldHide = false;

    private static readonly float continueDelaySec = 0.5f;
    private float continueDelay;

    void Start()
    {
        InitUI();
    }
	
    void InitUI()
    {
        askUI.SetActive(true);
        continueUI.SetActive(false);

        shouldHide = false;

        continueDelay = 0.0f;
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

	void Update ()
    {
        if (continueDelay > 0.0f)
        {
            continueDelay -= Time.fixedDeltaTime;
            // The check is strictly below zero, so it fires on the first tick that passes zero.
            // Resetting to zero then stops the countdown.
            if (continueDelay < 0.0f)
            {
                continueDelay = 0.0f;
                continueUI.SetActive(true);
                Debug.Log("Activating continue UI");
            }
        }

        if (shouldHide)
        {
            Debug.Log("Hiding continue UI for rewarded video");
            Hide();
            InitUI();
        }
    }

    public void OnWatchClick()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Add1Video");
            }
        }
    }

    public void Add1Video_CallBack()
    {
        print("Firebreath +1");

        PersistentDataManager.Instance.firebreathCount++;
        PersistentDataManager.Instance.Save();

        bNum.text = PersistentDataManager.Instance.firebreathCount.ToString();
        
        // This callback closes by deactivating the object directly and resuming time at scale 1.
        gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    public void OnContinue()
    {
        // Unpauses the game before hiding and resetting to the ask view.
        PritaLor.GameManager.gm.pauseMode = false;
        Hide();
        InitUI();
    }

    public void OnRewardedVideoClosed(bool isFinished)
    {
        shouldHide = true;
    }

    public void OnRewardedVideoPlusFirebreath()
    {
        print("Firebreath +1");

        PersistentDataManager.Instance.firebreathCount++;
        PersistentDataManager.Instance.Save();

        continueDelay = continueDelaySec;
    }
}
