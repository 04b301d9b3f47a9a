/*
 * Forwards a trigger event to the level task text's CheckNextTask.
 */
using UnityEngine;

public class UITextTaskTrigger : MonoBehaviour
{
    public UILevelTaskText levelTaskUI;

    public void OnTriggerOn()
    {
        levelTaskUI.CheckNextTask();
    }
}
