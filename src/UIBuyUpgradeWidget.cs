using UnityEngine;
using UnityEngine.UI;

public class UIBuyUpgradeWidget : MonoBehaviour
{

    public Image progressImage;
    public Button buyButton;
    public Text priceText;

    public Text levelText;

    public string valueDesc;
    public int valueStart;
    public int valueMax;
    public Text valueText;
    // plus preview
    public Text valueAddText; 

    public int upgradePrice;

    public bool upgradeComplete;

    public UIMapScreen uiMapScreen;

    public void OnBuyPressed()
    {
        if (PersistentDataManager.Instance.coinCount >= upgradePrice)
        {
            #if UNITY_ANDROID
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject playerActivityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                playerActivityContext.Call("ShowAD");
            }
            #endif
            ApplyUpgrade();
        }
        else
        {
            uiMapScreen.windowNoCoins.Show();
            #if UNITY_ANDROID
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject playerActivityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                playerActivityContext.Call("ShowAD");
            }
            #endif
        }
    }

    public virtual void ApplyUpgrade()
    {
        PersistentDataManager.Instance.Save();
        if (PersistentDataManager.Instance.coinCount < upgradePrice)
        {
            uiMapScreen.upgradeExclamation.Hide();
        }
        uiMapScreen.UpdateCash();
    }

    public virtual void RefreshWidget()
    {
        priceText.text = upgradePrice.ToString();
        if ((PersistentDataManager.Instance.coinCount >= upgradePrice) && (!upgradeComplete))
        {
            uiMapScreen.upgradeExclamation.Show();
        }
        buyButton.gameObject.SetActive(!upgradeComplete);
    }

}
