/*
 * In-game HUD controller, reachable through the static instance set in Awake, that holds the HUD
 * widgets and windows. It forwards button presses to the player's PlayerUserControl. The rage and
 * fire-breath buttons also call ShowControlAD on the current Android activity after forwarding.
 * The first press of either steering button plays the hide animation on both buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIngameController : MonoBehaviour
{
    public Button rageButton;
    public Button fireBreathButton;
    public Text coinsText;
    public Text scoreText;
    public Image hpBar;
    public Text hpText;
    public GameObject fpsCounter;
    // windows
    public UIIngameWin uiIngameWin;
    public UIIngameShop uiShop;
    public UIInfoLabel windowCollect;
    public UIWindowWatchReward windowWatchAD;
    public UINoVideo windowNoVideo;
    // toast info
    public UIInfoLabel windowInfo;

    public GameObject leftButton;
    public GameObject rightButton;

    bool isButtonsPressed;

    private PlayerUserControl playerControl;

    public static UIIngameController instance;

    void Awake()
    {
        instance = this;
    }

    void Reset()
    {
        // Editor-time wiring that fills these fields from scene objects with these exact names.
        rageButton = GameObject.Find("RageButton").GetComponent<Button>();
        coinsText = GameObject.Find("TextRadiationCounter").GetComponent<Text>();
        scoreText = GameObject.Find("GameScoreText").GetComponent<Text>();
        fpsCounter = GameObject.Find("FramerateCounter");
    }

    void Start()
    {
        // The player is found through MonsterSelector, and the frame counter is shown only in
        // cheat mode.
        playerControl = MonsterSelector.Player.GetComponent<PlayerUserControl>();
        fpsCounter.SetActive(PritaLor.GameManager.gm.cheatMode);
    }

    public void OnRageButtonClick()
    {
        playerControl.OnRageButtonClick();
        Debug.Log("AD");
        // Runs after the press is forwarded, whether or not the player acted on it.
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject playerActivityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            playerActivityContext.Call("ShowControlAD");
        }
    }

    public void OnFireBreathButtonClick()
    {
        playerControl.OnFireBreathButtonClick();
        Debug.Log("AD");
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject playerActivityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            playerActivityContext.Call("ShowControlAD");
        }
    }

    public void OnLeftButtonUp()
    {
        playerControl.OnLeftButtonUp();
    }

    public void OnLeftButtonDown()
    {
        playerControl.OnLeftButtonDown();
        if (!isButtonsPressed) {
            SendButtonsToFade();
        }
    }

    public void OnRightButtonUp()
    {
        playerControl.OnRightButtonUp();
    }

    public void OnRightButtonDown()
    {
        playerControl.OnRightButtonDown();
        if (!isButtonsPressed)
        {
            SendButtonsToFade();
        }
    }

    private void SendButtonsToFade()
    {
        if (isButtonsPressed)
        {
            return;
        }

        leftButton.GetComponent<Animator>().Play("ControlButton_Hide");
        rightButton.GetComponent<Animator>().Play("ControlButton_Hide");

        // Never cleared, so the fade plays once for this controller's lifetime.
        isButtonsPressed = true;
    }
}
