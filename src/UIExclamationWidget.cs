/*
 * Exclamation marker that hides itself in Awake and is shown or hidden by toggling its GameObject.
 */
using UnityEngine;

public class UIExclamationWidget : MonoBehaviour
{
    void Awake()
    {
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
