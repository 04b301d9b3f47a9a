/*
 * Saved upgrade levels, one int per upgrade. UpgradeSpeed and UpgradeTimer compare speedLevel and
 * timerLevel against price-array length and increment them on purchase.
 */
using UnityEngine;

[System.Serializable]

public struct PersistentGodzillaStats
{
    public int magnetLevel;
    public int speedLevel;
    public int firebreathLevel;
    public int rageLevel;
    public int hpLevel;
    public int timerLevel;
    public int hpRefillLevel;
}
