/*
 * Picking up treasure also grants its value, 50 by default, as fortune.
 */
using UnityEngine;

public class ItemTreasure : Item
{
    public int value = 50;

    public override void PickupItem()
    {
        base.PickupItem();
        PlayerController.main.playerVitalsComponent.GrantFortune(value);
    }
}
