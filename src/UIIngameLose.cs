/*
 * Adds nothing of its own; it behaves exactly as UIIngameEnd.
 */
using UnityEngine;

public class UIIngameLose : UIIngameEnd
{
}
