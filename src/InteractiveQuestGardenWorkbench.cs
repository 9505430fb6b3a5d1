/*
 * Workbench that spends a Broken Shovel from the inventory, gives giveOnUse in return and unlocks
 * a scrapbook slot; without one it shows a prompt and becomes tappable again.
 */
using UnityEngine;

public class InteractiveQuestGardenWorkbench : Interactive
{
    public Item giveOnUse;
    public AudioClip repairSound;

    public override void Interact()
    {
        base.Interact();

        // On success the bench stays marked in use and saves no state.
        if (Inventory.main.FindAndExpend("Broken Shovel"))
        {
            AudioController.main.PlaySoundOnChannel(repairSound, AudioController.Channel.Ui);
            UiController.ui.DisplayGenericPrompt("Shovel Repaired", 1.5f);
            Inventory.main.AddItem(giveOnUse);

            if (SaveState.main.coreGameData.scrapbookUnlockedPage2[2] == 0)
            {
                UiController.ui.uiScrapbook.NewScrapbookEntry();
            }
            SaveState.main.coreGameData.scrapbookUnlockedPage2[2] = 1;
        }
        else
        {
            UiController.ui.DisplayGenericPrompt("I have nothing to repair...", 1.5f);
            SetInteractiveReady();
        }
    }
}
