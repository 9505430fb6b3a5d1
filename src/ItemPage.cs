/*
 * Picking up a page shows a prompt, credits the page to player vitals, plays the optional sound
 * and removes the pickup.
 */
using UnityEngine;

public class ItemPage : Item
{
    public override bool UseItem()
    {
        UiController.ui.DisplayGenericPrompt("Page found...", 1.5f);
        PlayerController.main.playerVitalsComponent.CollectPage();
        if (useSound)
        {
            AudioController.main.PlaySoundOnChannel(useSound, AudioController.Channel.Ui);
        }
        Destroy(gameObject);
        // Returning true reports the item as used.
        return true;
    }
}
