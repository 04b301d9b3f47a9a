/// <summary>
/// Upgrade widget for the persisted magnet level, priced from magnetUpgrade.priceArray. Its shown
/// values come from splitting valueMax minus valueStart evenly over the price count, not from a
/// values array.
/// </summary>
public class UpgradeMagnet : UIBuyUpgradeWidget
{
    public override void RefreshWidget()
    {
        int level = PersistentDataManager.Instance.godzillaStats.magnetLevel;

        if (level >= UpgradesManager.instance.magnetUpgrade.priceArray.Length)
        {
            upgradeComplete = true;
            level = UpgradesManager.instance.magnetUpgrade.priceArray.Length;
        }
        else
        {
            upgradePrice = UpgradesManager.instance.magnetUpgrade.priceArray[level];
        }

        levelText.text = "等级: " + level.ToString() + "/" + UpgradesManager.instance.magnetUpgrade.priceArray.Length.ToString();

        if (progressImage != null)
            progressImage.fillAmount = (float)level / UpgradesManager.instance.magnetUpgrade.priceArray.Length;

        // Example: valueStart 2, valueMax 6 and 4 prices give a step of 1, so level 3 shows 5 with
        // a gain of "+ 1".
        float step = (float)(valueMax - valueStart) / UpgradesManager.instance.magnetUpgrade.priceArray.Length;
        valueText.text = (valueStart + step * level).ToString() + " " + valueDesc;

        // The gain text is written even at the final level.
        valueAddText.text = "+ " + step.ToString() + " " + valueDesc;

        base.RefreshWidget();
    }

    public override void ApplyUpgrade()
    {
        if (PersistentDataManager.Instance.godzillaStats.magnetLevel < UpgradesManager.instance.magnetUpgrade.priceArray.Length)
        {
            PersistentDataManager.Instance.coinCount -= upgradePrice;
            PersistentDataManager.Instance.godzillaStats.magnetLevel++;
        }

        base.ApplyUpgrade();
    }
}
