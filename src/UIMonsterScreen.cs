/*
 * Shows one button per monster and marks the selected one. Start caches the game manager, warns if
 * the button and monster counts differ, and draws the buttons. UpdateButtons disables and enlarges
 * the button whose index equals the persisted selectedMonster, and resets all the others. A click
 * passes its offset to the game manager, calls the Android activity's ShowAD method, then redraws
 * the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMonsterScreen : MonoBehaviour
{
    public Button[] buttons;
    PritaLor.GameManager gm;

	void Start ()
    {
        gm = PritaLor.GameManager.gm;
        // This only logs a warning. The screen still runs with mismatched counts, and the loop in
        // UpdateButtons covers the buttons array only.
        if (buttons.Length != gm.monsterData.Length)
        {
            Debug.LogWarning("Monster count not equal to button count");
        }

        UpdateButtons();
    }

    private void UpdateButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (i == PersistentDataManager.Instance.selectedMonster)
            {
                buttons[i].interactable = false;
                buttons[i].gameObject.transform.localScale = new Vector3(1.06f, 1.06f, 1.0f);
            }
            else
            {
                buttons[i].interactable = true;
                buttons[i].gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }
    }

    public void OnButtonClick(int monsterOffset)
    {
        gm.ChangeMonster(monsterOffset);

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShowAD");
            }
        }

        UpdateButtons();
    }
}
