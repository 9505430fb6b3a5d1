/*
 * Marks one scrapbook object as unlocked in the saved game data when the trigger activates, and
 * shows the new-entry popup only if that object was not unlocked before. The page index picks one
 * of eight per-page arrays and the object index picks the slot inside it; UiScrapbook.OpenPage
 * later reads the same arrays to decide which page objects to show.
 */
using UnityEngine;

public class TriggerUnlockScrapbook : Trigger
{
    /// <summary>
    /// Both default to -1; a page outside 0 to 7 matches no case, so nothing is saved, but
    /// wasAlready stays false and the popup still shows.
    /// </summary>
    public int unlockScrapbookPage = -1;
    public int unlockScrapbookObject = -1;

    public override void TriggerActivate()
    {
        base.TriggerActivate();

        bool wasAlready = false;
        // unlockScrapbookObject must be a valid index into the chosen page's array. Each case
        // checks the slot before writing 1, so activating twice for the same object leaves the
        // data unchanged and suppresses the popup.
        switch (unlockScrapbookPage)
        {
            case 0:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage1[unlockScrapbookObject] == 1)
                {
                    wasAlready = true;
                }
                SaveState.main.coreGameData.scrapbookUnlockedPage1[unlockScrapbookObject] = 1;

                break;
            case 1:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage2[unlockScrapbookObject] == 1)
                {
                    wasAlready = true;
                }

                SaveState.main.coreGameData.scrapbookUnlockedPage2[unlockScrapbookObject] = 1;
                break;
            case 2:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage3[unlockScrapbookObject] == 1)
                    wasAlready = true;
                SaveState.main.coreGameData.scrapbookUnlockedPage3[unlockScrapbookObject] = 1;

                break;
            case 3:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage4[unlockScrapbookObject] == 1)
                    wasAlready = true;
                SaveState.main.coreGameData.scrapbookUnlockedPage4[unlockScrapbookObject] = 1;

                break;
            case 4:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage5[unlockScrapbookObject] == 1)
                    wasAlready = true;
                SaveState.main.coreGameData.scrapbookUnlockedPage5[unlockScrapbookObject] = 1;

                break;
            case 5:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage6[unlockScrapbookObject] == 1)
                    wasAlready = true;
                SaveState.main.coreGameData.scrapbookUnlockedPage6[unlockScrapbookObject] = 1;

                break;
            case 6:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage7[unlockScrapbookObject] == 1)
                    wasAlready = true;
                SaveState.main.coreGameData.scrapbookUnlockedPage7[unlockScrapbookObject] = 1;

                break;
            case 7:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage8[unlockScrapbookObject] == 1)
                    wasAlready = true;
                SaveState.main.coreGameData.scrapbookUnlockedPage8[unlockScrapbookObject] = 1;

                break;
        }

        if (!wasAlready)
        {
            UiController.ui.uiScrapbook.NewScrapbookEntry();
        }
    }
}
