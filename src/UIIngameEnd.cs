/*
 * End-of-level window. OnInit shows it, treats the level as won when enemiesDestroyed reaches
 * enemiesCount, hides the frame for the other outcome and clears skipInterstitialOnce. The
 * restart, menu and continue handlers each run OnLevelFinish first, which saves and, unless
 * skipInterstitialOnce is set, calls ShowAD on the current Android activity. Only after that do
 * they ask LevelManager to load the next scene.
 */
using UnityEngine;

public class UIIngameEnd : UIBaseWindow
{
    public UnityEngine.UI.Text labelText;

    public GameObject frameWin;
    public GameObject frameLose;
    private bool isWin;

    /// <summary>
    /// Set by a subclass to suppress one ShowAD call; the next OnLevelFinish consumes it, and
    /// OnInit clears it.
    /// </summary>
    protected bool skipInterstitialOnce;

    void OnLevelFinish(bool hasWon)
    {
        print("zzzzzzzzz");
        // Saving comes before the skip check, so progress is written on every path.
        PersistentDataManager.Instance.Save();
        if (skipInterstitialOnce)
        {
            Debug.Log("Interstitial skipped");
            skipInterstitialOnce = false;
            return;
        }
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("ShowAD");
        }
        float rnd = Random.Range(0f, 1f);
    }

    public void LevelRestart()
    {
        OnLevelFinish(isWin);
        LevelManager.Instance.ReloadLevel();
    }
    public void LevelEnd()
    {
        print("zzzzzzzzz");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("ShowAD");
        }
        OnLevelFinish(isWin);
        LevelManager.Instance.LoadMenu();
    }

    public void OnContinue()
    {
        OnLevelFinish(isWin);
        LevelManager.Instance.LoadNextLevel();
    }

    public virtual void OnInit()
    {
        Show();
        if (LevelDataClass.enemiesDestroyed >= LevelDataClass.enemiesCount)
        {
            isWin = true;
            frameLose.SetActive(false);
            SoundManager.Instance.Play("Godzilla_Rage");
        }
        else
        {
            isWin = false;
            frameWin.SetActive(false);
        }
        skipInterstitialOnce = false;
    }
}
