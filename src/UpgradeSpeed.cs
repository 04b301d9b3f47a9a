/*
 * Shop widget for the speed upgrade, reading and writing speedLevel in PersistentDataManager and
 * prices from UpgradesManager.speedUpgrade. RefreshWidget treats the price array length as the
 * maximum level: at or past it the upgrade is marked complete, otherwise the next price is read at
 * index speedLevel. It then fills level text, progress bar and the stat value before the base
 * widget runs. ApplyUpgrade subtracts the price set by the last refresh and raises the level.
 */
using UnityEngine;

public class UpgradeSpeed : UIBuyUpgradeWidget
{
    public override void RefreshWidget()
    {
        // With 5 prices, levels 0 to 4 can still be bought and level 5 is complete.
        if (PersistentDataManager.Instance.godzillaStats.speedLevel >= UpgradesManager.instance.speedUpgrade.priceArray.Length)
        {
            upgradeComplete = true;
        }
        else
        {
            // On the complete branch upgradePrice is left at its previous value.
            upgradePrice = UpgradesManager.instance.speedUpgrade.priceArray[PersistentDataManager.Instance.godzillaStats.speedLevel];
        }

        levelText.text = "等级: " + PersistentDataManager.Instance.godzillaStats.speedLevel.ToString() + "/" + UpgradesManager.instance.speedUpgrade.priceArray.Length.ToString();

        if (progressImage != null)
        {
            // The cast avoids integer division; level 2 of 5 gives 0.4.
            progressImage.fillAmount = (float)PersistentDataManager.Instance.godzillaStats.speedLevel / UpgradesManager.instance.speedUpgrade.priceArray.Length;
        }

        // Splits the stat range evenly over the levels: start 10, max 20 and 5 levels give step 2,
        // so level 3 shows 16 and "+ 2".
        float step = (valueMax - valueStart) / (float)UpgradesManager.instance.speedUpgrade.priceArray.Length;

        valueText.text = (valueStart + step * PersistentDataManager.Instance.godzillaStats.speedLevel).ToString() + " " + valueDesc;
        valueAddText.text = "+ " + step.ToString() + " " + valueDesc;

        base.RefreshWidget();
    }

    public override void ApplyUpgrade()
    {
        // Repeats the completion check so no coins are taken at the maximum level.
        if (PersistentDataManager.Instance.godzillaStats.speedLevel < UpgradesManager.instance.speedUpgrade.priceArray.Length)
        {
            PersistentDataManager.Instance.coinCount -= upgradePrice;
            PersistentDataManager.Instance.godzillaStats.speedLevel++;
        }

        // Runs whether or not a level was bought.
        base.ApplyUpgrade();
    }
}
