/*
 * Enumerates enemy kinds, with none as the default zero value.
 */
using UnityEngine;

public enum EnemyType
{
    none,
    apcMini,
    apc,
    tank
};
