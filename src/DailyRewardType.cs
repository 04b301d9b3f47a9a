/*
 * Enumerates daily reward kinds, with none as the zero value.
 */
using UnityEngine;

public enum DailyRewardType
{
    none,
    rad
};
