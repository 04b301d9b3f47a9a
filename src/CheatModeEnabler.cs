/*
 * Turns on cheat mode in GameManager.gm and shows the cheat button on exactly the eighth press.
 * Later presses change nothing.
 */
using UnityEngine;

using PritaLor;

public class CheatModeEnabler : MonoBehaviour
{
    public GameObject cheatButton;

    int pressCount = 0;

    public void OnCheatButton()
    {
        pressCount++;

        if (pressCount == 8)
        {
            GameManager.gm.cheatMode = true;
            cheatButton.SetActive(true);

            Debug.Log("Cheat Mode enabled");
        }
    }

}
