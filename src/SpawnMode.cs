/*
 * Spawn styles: none or airdrop.
 */
using UnityEngine;

public enum SpawnMode
{
    none, airdrop
};
