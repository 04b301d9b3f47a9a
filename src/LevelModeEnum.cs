/*
 * Lists three level modes: normal, hard1 and hard2.
 */
using UnityEngine;

public enum LevelModeEnum
{
    normal, hard1, hard2
};
