/*
 * Pairs each toggle with the panel at the same index, so tabPanels needs at least as many entries
 * as tabs. Start turns every toggle off, then the first one on. RefreshTab sets unselected labels
 * to half alpha and shows only the panels whose toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITabSelectorWidget : MonoBehaviour
{
    public GameObject[] tabPanels;
    public Toggle[] tabs;

    void Start()
    {
        foreach (Toggle tab in tabs)
        {
            tab.isOn = false;
        }
        tabs[0].isOn = true;
    }

    public void ChangeTab(int index)
    {
        tabs[index].isOn = true;
    }

    public void RefreshTab()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            Color txtColor = tabs[i].GetComponentInChildren<Text>().color;
            txtColor.a = (tabs[i].isOn == false) ? 0.5f : 1.0f;
            tabs[i].GetComponentInChildren<Text>().color = txtColor;
            tabPanels[i].SetActive(tabs[i].isOn);
        }
    }
}
