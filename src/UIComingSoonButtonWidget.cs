/*
 * Opens the assigned coming-soon window, which pauses the game through UIBaseWindow.Show.
 */
using UnityEngine;

public class UIComingSoonButtonWidget : MonoBehaviour
{

    public UIBaseWindow windowComingSoon;

    public void OnClick()
    {
        windowComingSoon.Show();
    }

}
