/*
 * Grave that can be dug once the inventory holds a Shovel. Digging hides clearOnDig, shows
 * revealItem, disables the collider, alerts the AI, saves state 1 and unlocks a scrapbook slot.
 * SetState(1) repeats the visible changes on load, without sounds or prompts.
 */
using UnityEngine;

public class InteractiveQuestDigGrave : Interactive
{
    public GameObject clearOnDig;
    public GameObject revealItem;
    public AudioClip digUpSound;

    public override void Interact()
    {
        base.Interact();

        if (Inventory.main.TryFindItem("Shovel"))
        {
            UiController.ui.DisplayGenericPrompt("Digging hole...", 1.5f);
            clearOnDig.SetActive(false);
            revealItem.SetActive(true);
            GetComponent<BoxCollider>().enabled = false;

            AiController.ai.SetWailerAwareOfPlayer();
            AudioController.main.PlaySoundOnChannel(digUpSound, AudioController.Channel.Ui);

            UpdateAndSaveState(1);

            // The new-entry prompt shows only the first time this scrapbook slot is set.
            if (SaveState.main.coreGameData.scrapbookUnlockedPage2[3] == 0)
            {
                UiController.ui.uiScrapbook.NewScrapbookEntry();
            }
            SaveState.main.coreGameData.scrapbookUnlockedPage2[3] = 1;
        }
        else
        {
            UiController.ui.DisplayGenericPrompt("I need something to dig with...", 1.5f);
            SetInteractiveReady();
        }
    }

    public override void SetState(int state)
    {
        base.SetState(state);

        if (state == 1)
        {
            clearOnDig.SetActive(false);
            revealItem.SetActive(true);
            GetComponent<BoxCollider>().enabled = false;
        }
    }
}
