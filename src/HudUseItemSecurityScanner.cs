/*
 * Adds nothing to the behaviour it inherits from HudUseItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudUseItemSecurityScanner : HudUseItem
{
}
