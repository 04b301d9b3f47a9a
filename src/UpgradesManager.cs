/*
 * Holds the upgrade tables for the monster's stats and turns persisted levels into values. Each
 * getter indexes a table's valuesArray with the matching level from PersistentDataManager's
 * godzillaStats. Each values array therefore needs an entry for every reachable level, including
 * the level equal to its price count. Awake keeps the first instance in the static field and
 * destroys the game object of any later one.
 */
using UnityEngine;
using PritaLor;

public class UpgradesManager : MonoBehaviour
{
    public float hpStartValue;

    public HelperUpgradeStruct firebreathUpgrade;
    public HelperUpgradeStruct magnetUpgrade;
    public HelperUpgradeStruct magnetAccelUpgrade;
    public HelperUpgradeStruct rageUpgrade;
    public HelperUpgradeStruct speedUpgrade;
    public HelperUpgradeStruct timerUpgrade;
    public HelperUpgradeStruct hpUpgrade;
    public HelperUpgradeStruct hpStartUpgrade;
    public HelperUpgradeStruct hpRefillUpgrade;

    public static UpgradesManager instance = null;

    // Getters
    public float FirebreathAngle { get { return firebreathUpgrade.valuesArray[PersistentDataManager.Instance.godzillaStats.firebreathLevel]; } }
    public float MagnetRadius { get { return magnetUpgrade.valuesArray[PersistentDataManager.Instance.godzillaStats.magnetLevel]; } }

    /// <summary>
    /// Uses magnetLevel, like MagnetRadius, so both tables advance together.
    /// </summary>
    public float MagnetAccelValue { get { return magnetAccelUpgrade.valuesArray[PersistentDataManager.Instance.godzillaStats.magnetLevel]; } }
    public float RageTimerValue { get { return rageUpgrade.valuesArray[PersistentDataManager.Instance.godzillaStats.rageLevel]; } }
    public float HpAmount {
        get {
            return hpUpgrade.valuesArray[PersistentDataManager.Instance.godzillaStats.hpLevel];
        }
    }
    public float SpeedValue { get { return speedUpgrade.valuesArray[PersistentDataManager.Instance.godzillaStats.speedLevel]; } }
    public float TimerValue { get { return timerUpgrade.valuesArray[PersistentDataManager.Instance.godzillaStats.timerLevel]; } }
    public float HpRefillValue { get { return hpRefillUpgrade.valuesArray[PersistentDataManager.Instance.godzillaStats.hpRefillLevel]; } }

    private void Awake()
    {
        if (instance != null)
        {
            // The warning is skipped when the duplicate sits on a GameManager object, but that
            // object is destroyed either way.
            if (gameObject.GetComponent<GameManager>() == null)
                Debug.LogWarning("More than one UpgradesManager in the scene");
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }
}
