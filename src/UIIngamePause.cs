/*
 * Pause window built on UIIngameEnd, so it keeps the restart, menu and continue handlers. Its
 * three extra public methods each call one same-named method on the current Android activity
 * through Unity's JNI wrappers. Both Java references are disposed after each call.
 */
using UnityEngine;

public class UIIngamePause : UIIngameEnd
{
    public void ShowAD()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("ShowAD");
        }
    }

    public void ShowP()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("ShowP");
        }
    }

    public void ShowTest()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("ShowTest");
        }
    }
}
