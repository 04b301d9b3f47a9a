/// <summary>
/// Upgrade widget for the persisted rage level, priced from rageUpgrade.priceArray. It shows only
/// the level text and progress bar.
/// </summary>
public class UpgradeRage : UIBuyUpgradeWidget
{
    public override void RefreshWidget()
    {
        // The stored level is shown unclamped. The widget counts as complete once the level
        // reaches the price count.
        if (PersistentDataManager.Instance.godzillaStats.rageLevel >= UpgradesManager.instance.rageUpgrade.priceArray.Length)
        {
            upgradeComplete = true;
        }
        else
        {
            upgradePrice = UpgradesManager.instance.rageUpgrade.priceArray[PersistentDataManager.Instance.godzillaStats.rageLevel];
        }

        levelText.text = "等级: " + PersistentDataManager.Instance.godzillaStats.rageLevel.ToString() + "/" + UpgradesManager.instance.rageUpgrade.priceArray.Length.ToString();
        if (progressImage != null)
            progressImage.fillAmount = (float)PersistentDataManager.Instance.godzillaStats.rageLevel / UpgradesManager.instance.rageUpgrade.priceArray.Length;

        base.RefreshWidget();
    }

    public override void ApplyUpgrade()
    {
        // Besides charging upgradePrice and raising the rage level, each purchase also raises the
        // persisted firebreath level by one.
        if (PersistentDataManager.Instance.godzillaStats.rageLevel < UpgradesManager.instance.rageUpgrade.priceArray.Length)
        {
            PersistentDataManager.Instance.coinCount -= upgradePrice;
            PersistentDataManager.Instance.godzillaStats.rageLevel++;
            PersistentDataManager.Instance.godzillaStats.firebreathLevel++;
        }

        base.ApplyUpgrade();
    }
}
