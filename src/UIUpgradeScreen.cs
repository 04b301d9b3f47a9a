/*
 * Refreshes every active UIBuyUpgradeWidget under the container, on Start and on each Show. It
 * clears upgradeComplete first, so each widget works it out again. Show also sets timeScale back
 * to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradeScreen : UIBaseWindow
{    
    public GameObject upgradeContainer;
    
    void Start()
    {
        RefreshWidgets();
    }
    
    public override void Show()
    {
        // Shown first: RefreshWidgets skips the widgets of a hidden window.
        base.Show();
        RefreshWidgets();
        Time.timeScale = 1;
    }

    public void RefreshWidgets()
    {
        Component[] widgets = upgradeContainer.GetComponentsInChildren(typeof(UIBuyUpgradeWidget), false);
        foreach (UIBuyUpgradeWidget w in widgets)
        {
            w.upgradeComplete = false;
            w.RefreshWidget();
        }
    }
}
