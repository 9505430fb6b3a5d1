/*
 * Works as a slot that accepts a named key item. On interaction it takes the key from Inventory if
 * one is there. Success plays a sound, shows a prompt, saves state 1, shows the placed object,
 * plays a radio line chosen by how many slots in allPlacements are filled and marks a scrapbook
 * entry. Four or more filled slots replace the false vault entrance with the real one. On load,
 * SetState(1) repeats only the visual and vault part. A failed attempt shows a hint and makes the
 * slot usable again.
 */
using UnityEngine;

public class InteractiveQuestKeyPlacement : Interactive
{
    public string requiredKey;
    public GameObject activatedObject;
    public GameObject hologramObject;
    public AudioClip placementSound;
    /// <summary>
    /// Counts come from this list, so a slot missing from it is never counted.
    /// </summary>
    public InteractiveQuestKeyPlacement[] allPlacements;
    private bool placed = false;
    public GameObject vaultEntrance;
    public GameObject falseVaultEntrance;

    /// <summary>
    /// Together these pick a scrapbook page (0 to 7) and an index on it.
    /// </summary>
    public int unlockScrapbookPage = -1;
    public int unlockScrapbookObject = -1;

    public bool HasKey()
    {
        return placed;
    }

    public override void Interact()
    {
        base.Interact();
        // The key is removed only when it is found, so a failed attempt costs nothing.
        if(Inventory.main.FindAndExpend(requiredKey))
        {
            AudioController.main.PlaySoundOnChannel(placementSound, AudioController.Channel.Ui);
            UiController.ui.DisplayGenericPrompt(requiredKey + " placed!", 1);
            // Saved before SetPlaced so the placed state persists, and SetPlaced runs before
            // CheckSequence so this slot is already counted.
            UpdateAndSaveState(1);
            SetPlaced();
            CheckSequence();
            UnlockScrapbookEntry();
        }
        else
        {
            UiController.ui.DisplayGenericPrompt("I need a " + requiredKey, 1);
            // Re-enables the slot so the player can try again after getting the key.
            SetInteractiveReady();
        }
    }

    /// <summary>
    /// Hides the hologram, shows the placed object and resets the scale to one. It also disables
    /// interaction so a key cannot be placed twice.
    /// </summary>
    private void SetPlaced()
    {
        hologramObject.SetActive(false);
        activatedObject.SetActive(true);
        transform.localScale = new Vector3(1, 1, 1);
        DisableInteractive();
        // placed is set before counting, so this slot counts itself when it is listed in
        // allPlacements.
        placed = true;
        int placeCount = 0;
        foreach (InteractiveQuestKeyPlacement placement in allPlacements)
        {
            if (placement.HasKey() == true)
            {
                placeCount += 1;
            }
        }

        // Triggers at four or more placed slots. On load, slots restore one at a time, so the
        // vault opens at the slot whose restore brings the count past three.
        if (placeCount > 3)
        {
            ActivateVaultEntrance();
        }
    }

    /// <summary>
    /// Runs on load. It skips the sound, radio and scrapbook steps that Interact performs.
    /// </summary>
    public override void SetState(int state)
    {
        base.SetState(state);
        if (state == 1)
        {
            SetPlaced();
        }
    }

    /// <summary>
    /// Chooses one radio line for each count from one to four. Other counts play nothing.
    /// </summary>
    private void CheckSequence()
    {
        int placeCount = 0;
        foreach (InteractiveQuestKeyPlacement placement in allPlacements)
        {
            if (placement.HasKey() == true)
            {
                placeCount += 1;
            }
        }

        if (placeCount == 1)
        {
            UiController.ui.uiRadio.Talk(10, null);
        }
        else
        if (placeCount == 2)
        {
            UiController.ui.uiRadio.Talk(11, null);
        }
        else
        if (placeCount == 3)
        {
            UiController.ui.uiRadio.Talk(12, null);
        }
        else
        if (placeCount == 4)
        {
            UiController.ui.uiRadio.Talk(13, null);
        }

    }

    private void ActivateVaultEntrance()
    {
        falseVaultEntrance.SetActive(false);
        vaultEntrance.SetActive(true);
    }

    /// <summary>
    /// Sets the flag for unlockScrapbookObject on the chosen page array, and notifies the scrapbook
    /// UI only when the flag was not already 1. A page outside 0 to 7 writes nothing and leaves
    /// alreadyExists false.
    /// </summary>
    public void UnlockScrapbookEntry()
    {
        bool alreadyExists = false;
        switch (unlockScrapbookPage)
        {
            case (0):
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage1[unlockScrapbookObject] == 1) { alreadyExists = true; }
                    SaveState.main.coreGameData.scrapbookUnlockedPage1[unlockScrapbookObject] = 1;
                    break;
                }

            case (1):
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage2[unlockScrapbookObject] == 1) { alreadyExists = true; }
                    SaveState.main.coreGameData.scrapbookUnlockedPage2[unlockScrapbookObject] = 1;
                    break;
                }

            case (2):
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage3[unlockScrapbookObject] == 1) { alreadyExists = true; }
                    SaveState.main.coreGameData.scrapbookUnlockedPage3[unlockScrapbookObject] = 1;
                    break;
                }

            case (3):
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage4[unlockScrapbookObject] == 1) { alreadyExists = true; }
                    SaveState.main.coreGameData.scrapbookUnlockedPage4[unlockScrapbookObject] = 1;
                    break;
                }

            case (4):
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage5[unlockScrapbookObject] == 1) { alreadyExists = true; }
                    SaveState.main.coreGameData.scrapbookUnlockedPage5[unlockScrapbookObject] = 1;
                    break;
                }

            case (5):
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage6[unlockScrapbookObject] == 1) { alreadyExists = true; }
                    SaveState.main.coreGameData.scrapbookUnlockedPage6[unlockScrapbookObject] = 1;
                    break;
                }

            case (6):
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage7[unlockScrapbookObject] == 1) { alreadyExists = true; }
                    SaveState.main.coreGameData.scrapbookUnlockedPage7[unlockScrapbookObject] = 1;
                    break;
                }

            case (7):
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage8[unlockScrapbookObject] == 1) { alreadyExists = true; }
                    SaveState.main.coreGameData.scrapbookUnlockedPage8[unlockScrapbookObject] = 1;
                    break;
                }
        }

        if(alreadyExists == false)
        {
            UiController.ui.uiScrapbook.NewScrapbookEntry();
        }
    }

}
