/*
 * When the panel starts, asks the current Android activity to run its ShowAD method; ok hides the
 * panel.
 */
using UnityEngine;

public class panel : MonoBehaviour
{
    void Start()
    {
        using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
            {

                ajo.Call("ShowAD");
            }
        }
    }

    public void ok()
    {
        gameObject.SetActive(false);
    }
}
