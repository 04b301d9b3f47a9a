/*
 * Toast-style label: ShowInfo sets the text and activates the object, Hide deactivates it, and
 * neither changes time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfoLabel : MonoBehaviour
{

    public Text infoText;

    public void ShowInfo(string text)
    {
        infoText.text = text;
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

}
