/*
 * Shop widget for the timer upgrade, using timerLevel and UpgradesManager.timerUpgrade prices.
 * RefreshWidget marks completion once the level reaches the price count, otherwise loads the next
 * price, then updates level text and progress bar; unlike the speed widget it writes no value
 * text. ApplyUpgrade spends the refreshed price and raises the level.
 */
using UnityEngine;

public class UpgradeTimer : UIBuyUpgradeWidget
{
    public override void RefreshWidget()
    {
        // The number of prices is the level cap; at 3 prices, level 3 is complete.
        if (PersistentDataManager.Instance.godzillaStats.timerLevel >= UpgradesManager.instance.timerUpgrade.priceArray.Length)
        {
            upgradeComplete = true;
        }
        else
        {
            // The current level indexes the price of the next purchase.
            upgradePrice = UpgradesManager.instance.timerUpgrade.priceArray[PersistentDataManager.Instance.godzillaStats.timerLevel];
        }

        levelText.text = "等级: " + PersistentDataManager.Instance.godzillaStats.timerLevel.ToString() + "/" + UpgradesManager.instance.timerUpgrade.priceArray.Length.ToString();

        if (progressImage != null)
        {
            // Float cast keeps the fill fractional, e.g. 1 of 4 gives 0.25.
            progressImage.fillAmount = (float)PersistentDataManager.Instance.godzillaStats.timerLevel / UpgradesManager.instance.timerUpgrade.priceArray.Length;
        }

        base.RefreshWidget();
    }

    public override void ApplyUpgrade()
    {
        // Same cap check as the refresh, so coins are untouched at the maximum level.
        if (PersistentDataManager.Instance.godzillaStats.timerLevel < UpgradesManager.instance.timerUpgrade.priceArray.Length)
        {
            PersistentDataManager.Instance.coinCount -= upgradePrice;
            PersistentDataManager.Instance.godzillaStats.timerLevel++;
        }

        // Base logic runs even when nothing was bought.
        base.ApplyUpgrade();
    }
}
