/*
 * OpenShop replaces this window with the shop and selects the shop's tab at index 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowNoCoins : UIBaseWindow
{
    public UIShopScreen windowShop;

    public void OpenShop()
    {
        Hide();
        windowShop.Show();
        windowShop.tabSelector.ChangeTab(1);
    }

    public void Init()
    {
        Show();
    }
}
