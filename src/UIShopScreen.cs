/*
 * Runs the shop window. Showing it, or finishing any operation, sets whether the starter bundle
 * and its two side cash buttons appear, based on the persisted starterPackPurchased flag. Rage
 * purchases take coins from the persisted data, add rage, save, and report through the info label.
 * When coins are short, they open the no-coins window and call the Android activity's ShowAD
 * method. UpdateUI also fires the onShopOperation delegate, so subscribers can refresh after a
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopScreen : UIBaseWindow
{
    public delegate void OnShopOperation();
    public UIWindowNoCoins windowNoCoins;
    public UIInfoLabel windowInfo;
    public UITabSelectorWidget tabSelector;
    /// <summary>
    /// Invoked by UpdateUI after each completed operation. When it is null, no callback runs.
    /// </summary>
    public OnShopOperation onShopOperation;
    public GameObject starterBundle;
    public GameObject buttonCashLeft;
    public GameObject buttonCashRight;

    public Text priceStarter;
    public Text price500;
    public Text price2000;
    public Text price5000;
   
    /// <summary>
    /// Bundle visibility is set before base.Show makes the window visible.
    /// </summary>
    public override void Show()
    {
        UpdateInAppState();
        base.Show();
    }

    void UpdateInAppState()
    {

        if (priceStarter != null)
        {

        }

        if (price500 != null)
        {

        }

        if (price2000 != null)
        {

        }

        if (price5000 != null)
        {

        }
        // Starter pack
        if (PersistentDataManager.Instance.starterPackPurchased)
        {
            // Once the starter pack is owned, the bundle and both side cash buttons are hidden
            // together. Until then, all three are shown.
            starterBundle.SetActive(false);
            buttonCashLeft.SetActive(false);
            buttonCashRight.SetActive(false);
        }
        else
        {
            starterBundle.SetActive(true);
            buttonCashLeft.SetActive(true);
            buttonCashRight.SetActive(true);
        }
		
    }

    public virtual void UpdateUI()
    {
        UpdateInAppState();

        if (onShopOperation != null)
            onShopOperation();
    }

    public void BuyStarterPack()
    {

        Hide();

        UpdateInAppState();

        UpdateUI();
    }
    
    public void Buy500Rads()
    {
        Hide();
        UpdateUI();
    }

    public void Buy2000Rads()
    {
        Hide();
        UpdateUI();
    }

    public void Buy5000Rads()
    {
        Hide();
        UpdateUI();
    }
    
    /// <summary>
    /// The shop is hidden before funds are checked. Example: Buy20Rage with 4000 coins leaves 100
    /// coins and adds 20 rage. With 3800 coins, nothing is deducted and the no-coins window opens.
    /// </summary>
    void BuyRage(int coinCost, int rageCount)
    {
        Hide();
        if (PersistentDataManager.Instance.coinCount >= coinCost)
        {
            PersistentDataManager.Instance.coinCount -= coinCost;
           
            PersistentDataManager.Instance.rageCount += rageCount;
            PersistentDataManager.Instance.Save();

            windowInfo.ShowInfo("增加了 +" + rageCount + " 愤怒冲击");

            UpdateUI();
        }
        else
        {
            windowNoCoins.Init();
            Debug.Log("AD");

            // ADS PER BUY
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ShowAD");
                }
            }
        }
    }

    public void Buy5Rage()
    {
        BuyRage(1000, 5);
    }

    public void Buy20Rage()
    {
        BuyRage(3900, 20);
    }

    public void Buy50Rage()
    {
        BuyRage(8000, 50);
    }

    public void Cheat5000Rads()
    {
        PersistentDataManager.Instance.coinCount += 5000;
        PersistentDataManager.Instance.Save();
        UpdateUI();
    }
}
