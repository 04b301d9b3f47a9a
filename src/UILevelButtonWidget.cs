/*
 * One level button on the map. levelId counts from 1, while levelData and the PlayerPrefs keys use
 * levelId - 1. Clicking an unlocked level opens the play window and calls the activity's ShowAD; a
 * locked level calls the activity's LevelVideo with the index as a string. LevelVideo_CallBack
 * receives such a string, unlocks and saves that level, and sets the PlayerPrefs flag that Update
 * reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelButtonWidget : MonoBehaviour
{
    public int levelId;
    public Button btnPlay;

    public Text textId;

    public UIWindowPlay windowPlay;
    public UIWindowLocked windowLocked;

    public GameObject imgLock;

    public GameObject starsNormal;

    public GameObject[] starsTier1;
    public GameObject starsHM1;
    public GameObject[] starsTier2;
    public GameObject starsHM2;
    public GameObject[] starsTier3;

    public Text starsEarnedText;
    public Text starsNeededText;

    public GameObject exclamationIcon;

    /// <summary>
    /// Runs every frame: while the flag for this level is 1, it reapplies the unlock, saves and
    /// hides the lock.
    /// </summary>
    private void Update()
    {
        textId.text = "关卡 " + levelId;

        if (PlayerPrefs.GetInt("level" + (levelId - 1)) == 1)
        {
            PersistentDataManager.Instance.levelData[levelId-1].unlocked = true;
            PersistentDataManager.Instance.Save();
            imgLock.SetActive(false);
        }
    }

    public void OnClick()
    {
        int levelIndex = levelId - 1;

        if (PersistentDataManager.Instance.levelData[levelIndex].unlocked)
        {
            windowPlay.Init(levelIndex);
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShowAD");
            }
        }
        else
        {
            print("lock");
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("LevelVideo", levelIndex + string.Empty);
            }
        }
    }

    /// <summary>
    /// str must parse as an int; for example, "2" unlocks levelData[2], the button with levelId 3.
    /// </summary>
    public void LevelVideo_CallBack(string str)
    {
        PersistentDataManager.Instance.levelData[int.Parse(str)].unlocked = true;
        PersistentDataManager.Instance.Save();
        imgLock.SetActive(false);
        PlayerPrefs.SetInt("level" + str, 1);
    }
}
