/*
 * Holds a float value array and an int price array describing one upgrade.
 */
using UnityEngine;

[System.Serializable]
public struct HelperUpgradeStruct
{
    public float[] valuesArray;
    public int[] priceArray;
}
