/// <summary>
/// Upgrade widget for the persisted hp refill level, priced from hpRefillUpgrade.priceArray. It
/// shows only the level text and progress bar.
/// </summary>
public class UpgradeHpRefill : UIBuyUpgradeWidget
{
    public override void RefreshWidget()
    {
        // The stored level is used as it is, unclamped, for both the text and the bar.
        if (PersistentDataManager.Instance.godzillaStats.hpRefillLevel >= UpgradesManager.instance.hpRefillUpgrade.priceArray.Length)
        {
            upgradeComplete = true;
        }
        else
        {
            upgradePrice = UpgradesManager.instance.hpRefillUpgrade.priceArray[PersistentDataManager.Instance.godzillaStats.hpRefillLevel];
        }

        // Example: level 3 with 4 prices shows 3/4 and fills the bar to 0.75.
        levelText.text = "等级: " + PersistentDataManager.Instance.godzillaStats.hpRefillLevel.ToString() + "/" + UpgradesManager.instance.hpRefillUpgrade.priceArray.Length.ToString();
        if (progressImage != null)
            progressImage.fillAmount = (float)PersistentDataManager.Instance.godzillaStats.hpRefillLevel / UpgradesManager.instance.hpRefillUpgrade.priceArray.Length;

        base.RefreshWidget();
    }

    public override void ApplyUpgrade()
    {
        // The charge uses the upgradePrice from the latest RefreshWidget, so a refresh has to come
        // before a purchase.
        if (PersistentDataManager.Instance.godzillaStats.hpRefillLevel < UpgradesManager.instance.hpRefillUpgrade.priceArray.Length)
        {
            PersistentDataManager.Instance.coinCount -= upgradePrice;
            PersistentDataManager.Instance.godzillaStats.hpRefillLevel++;
        }

        base.ApplyUpgrade();
    }
}
