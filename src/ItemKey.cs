/*
 * A key item that cannot be used: UseItem returns false so the inventory keeps it, and pickup can
 * optionally clear the tutorial prompt.
 */
using UnityEngine;

public class ItemKey : Item
{
    public bool tutorialClearPrompt;

    public override void PickupItem()
    {
        if (tutorialClearPrompt == true)
        {
            UiController.ui.ClearTutorialPrompt();
        }

        base.PickupItem();
    }

    public override bool UseItem()
    {
        return false;
    }

    public override string UseItemMessage()
    {
        return "Cannot use this...";
    }
}
