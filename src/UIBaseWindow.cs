/*
 * Base for modal windows. Show pauses the game by setting time scale to 0 and activates the
 * window. Hide sets time scale back to 1 and deactivates it, and OnClick plays the click sound.
 */
using UnityEngine;

public class UIBaseWindow : MonoBehaviour
{

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public virtual void Show()
    {
		print("111");
        Time.timeScale = 0;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

    public void OnClick()
    {
        SoundManager.Instance.Play("Click");
    }

}
