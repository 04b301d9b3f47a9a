/// <summary>
/// Upgrade widget for the persisted firebreath level. Each entry in firebreathUpgrade.priceArray
/// buys one level.
/// </summary>
public class UpgradeFirebreath : UIBuyUpgradeWidget
{
    public override void RefreshWidget()
    {
        int level = PersistentDataManager.Instance.godzillaStats.firebreathLevel;
        int[] prices = UpgradesManager.instance.firebreathUpgrade.priceArray;

        // At or past the last price, the widget is complete and the shown level is clamped to the
        // table length.
        if (level >= prices.Length)
        {
            upgradeComplete = true;
            level = prices.Length;
        }
        else
        {
            upgradePrice = prices[level];
        }

        // Example: with 5 prices at level 2, the text reads 2/5 and the bar fills to 0.4.
        levelText.text = "等级: " + level.ToString() + "/" + prices.Length.ToString();
        if (progressImage != null)
            progressImage.fillAmount = (float)level / prices.Length;

        base.RefreshWidget();
    }

    public override void ApplyUpgrade()
    {
        if (PersistentDataManager.Instance.godzillaStats.firebreathLevel < UpgradesManager.instance.firebreathUpgrade.priceArray.Length)
        {
            PersistentDataManager.Instance.coinCount -= upgradePrice;
            PersistentDataManager.Instance.godzillaStats.firebreathLevel++;
        }

        base.ApplyUpgrade();
    }
}
