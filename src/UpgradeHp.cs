/// <summary>
/// Upgrade widget for the persisted hp level. It prices the next level from hpUpgrade.priceArray
/// and shows the current value and the next gain from its valuesArray.
/// </summary>
public class UpgradeHp : UIBuyUpgradeWidget
{
    public override void RefreshWidget()
    {
        int level = PersistentDataManager.Instance.godzillaStats.hpLevel;
        int[] prices = UpgradesManager.instance.hpUpgrade.priceArray;
        float[] values = UpgradesManager.instance.hpUpgrade.valuesArray;

        if (level >= prices.Length)
        {
            upgradeComplete = true;
            level = prices.Length;
        }
        else
        {
            upgradePrice = prices[level];
        }

        levelText.text = "等级: " + level.ToString() + "/" + prices.Length.ToString();
        if (progressImage != null)
            progressImage.fillAmount = (float)level / prices.Length;
        // Example: values {100, 120, 150} at level 1 show 120 and "+ 30", each followed by
        // valueDesc.
        valueText.text = values[level].ToString() + " " + valueDesc;
        // At the last value index no gain is written, so valueAddText keeps its previous text.
        if (level + 1 < values.Length)
            valueAddText.text = "+ " + (values[level + 1] - values[level]).ToString() + " " + valueDesc;

        base.RefreshWidget();
    }

    public override void ApplyUpgrade()
    {
        // Coins are charged only while the level is below the price count; base.ApplyUpgrade runs
        // either way.
        if (PersistentDataManager.Instance.godzillaStats.hpLevel < UpgradesManager.instance.hpUpgrade.priceArray.Length)
        {
            PersistentDataManager.Instance.coinCount -= upgradePrice;
            PersistentDataManager.Instance.godzillaStats.hpLevel++;
        }

        base.ApplyUpgrade();
    }
}
