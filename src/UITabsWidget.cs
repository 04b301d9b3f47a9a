/*
 * Styles one tab from its own Toggle. When off, the back image is opaque white and the label is
 * half transparent. When on, the back image is invisible and the label is opaque.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITabsWidget : MonoBehaviour
{
    public Image backImg;
    private void Awake()
    {
        RefreshTab();
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}


    public void RefreshTab()
    {
        backImg.color = new Color(1f, 1f, 1f, (GetComponent<Toggle>().isOn == false) ? 1 : 0);

        Color txtColor = GetComponentInChildren<Text>().color;
        txtColor.a = (GetComponent<Toggle>().isOn == false) ? 0.5f : 1.0f;
        GetComponentInChildren<Text>().color = txtColor;
    }
}
