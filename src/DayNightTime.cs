/*
 * Day or night setting; UtilityController reads it to switch object lights on at night.
 */
using UnityEngine;

public enum DayNightTime
{
    Day,
    Night
};
