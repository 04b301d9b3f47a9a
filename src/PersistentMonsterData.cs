/*
 * Saved unlock flag for one monster.
 */
using UnityEngine;

[System.Serializable]

public struct PersistentMonsterData
{
    public bool unlocked;
}
