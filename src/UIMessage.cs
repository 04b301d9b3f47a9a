/*
 * Message popup: ShowMessage sets its text and activates it, and ShowNewMonster hides it and
 * activates GUIMonsterScreen instead.
 */
using UnityEngine;

public class UIMessage : MonoBehaviour
{
    public UnityEngine.UI.Text text;
    public GameObject GUIMonsterScreen;

    public void ShowMessage(string message)
    {
        text.text = message;
        gameObject.SetActive(true);
    }

    public void ShowNewMonster()
    {
        gameObject.SetActive(false);
        GUIMonsterScreen.SetActive(true);
    }
}
