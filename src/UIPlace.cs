/*
 * Numbers UI placements explicitly from zero, with Count last.
 */
using UnityEngine;
public enum UIPlace
{
    BtnFireBreath = 0,
    BtnRage = 1,
    IcoLevelHard = 2,
    IcoLevelInsane = 3,
    IcoLevelNormal = 4,
    IcoProgress = 5,
    IcoShopRage1 = 6,
    IcoShopRage2 = 7,
    IcoShopRage3 = 8,
    WndLooseBack = 9,
    WndWinBack = 10,
    /// <summary>
    /// Count equals the eleven entries before it, so it can size an array indexed by this enum.
    /// </summary>
    Count = 11
}
