/*
 * Drives the scrapbook UI and the letter reader. UpdateInfo titles the book with the current level
 * and opens the page that level names, showing only objects whose slot in the matching saved
 * per-page unlock array is 1. ShowLetter locks the player and shows a letter image, optionally
 * queuing a page and object to unlock. EndReadingLetter frees the player, notifies the letter's
 * callback, then writes the queued unlock and shows the new-entry popup only when that slot was
 * not already unlocked. NewScrapbookEntry plays a sound and fades that popup out after two
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiScrapbook : MonoBehaviour
{
    /// <summary>
    /// Inspector data for one page; pageObjects[i] is shown only when slot i of that page's unlock
    /// array is 1, so that array must be at least as long as pageObjects.
    /// </summary>
    [System.Serializable]
    public class ScrapbookPage
    {
        public string description;
        public GameObject pagePanel;
        public GameObject[] pageObjects;
    }

    /// <summary>
    /// Indexed by LevelController.main.useScrapbookIndex in UpdateInfo; the switch in OpenPage only
    /// handles indexes 0 to 7.
    /// </summary>
    public ScrapbookPage[] scrapbookPages;
    public Text locationTitleText;

    public GameObject uiScrapbookNewEntry;

    public GameObject uiLetterPanel;
    public Image uiLetterImage;

    /// <summary>
    /// True from ShowLetter until EndReadingLetter runs.
    /// </summary>
    public bool readingLetter = false;
    ReadLetter useCallback;
    /// <summary>
    /// -1 means no unlock is queued; EndReadingLetter checks only the page value and resets both
    /// after writing.
    /// </summary>
    int queuedScrapbookAdditionPage = -1;
    int queuedScrapbookAdditionObject = -1;

    public AudioClip newScrapbookEntrySound;

    /// <summary>
    /// OpenPage only activates objects, so anything left active from an earlier call stays visible;
    /// HideAll is the method that deactivates them.
    /// </summary>
    public void UpdateInfo()
    {
        locationTitleText.text = LevelController.main.levelName;
        OpenPage(scrapbookPages[LevelController.main.useScrapbookIndex], LevelController.main.useScrapbookIndex);
    }
    public void OpenPage(ScrapbookPage p, int scrapbookIndex)
    {
        // opens a page and reveals objects contained therein
        p.pagePanel.SetActive(true);


        // Each case walks the page's objects and activates those whose slot in the matching saved
        // array is 1; an index outside 0 to 7 still shows the panel but no objects. Example: index
        // 2 with scrapbookUnlockedPage3 = {1,0,1} shows objects 0 and 2.
        switch (scrapbookIndex)
        {
            case 0:
                for (int i = 0; i < p.pageObjects.Length; i++)
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage1[i] == 1)
                    {
                        p.pageObjects[i].SetActive(true);
                    }
                }
                break;

            case 1:
                for (int i = 0; i < p.pageObjects.Length; i++)
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage2[i] == 1)
                    {
                        p.pageObjects[i].SetActive(true);
                    }
                }
                break;

            case 2:
                for (int i = 0; i < p.pageObjects.Length; i++)
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage3[i] == 1)
                    {
                        p.pageObjects[i].SetActive(true);
                    }
                }
                break;

            case 3:
                for (int i = 0; i < p.pageObjects.Length; i++)
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage4[i] == 1)
                    {
                        p.pageObjects[i].SetActive(true);
                    }
                }
                break;

            case 4:
                for (int i = 0; i < p.pageObjects.Length; i++)
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage5[i] == 1)
                    {
                        p.pageObjects[i].SetActive(true);
                    }
                }
                break;

            case 5:
                for (int i = 0; i < p.pageObjects.Length; i++)
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage6[i] == 1)
                    {
                        p.pageObjects[i].SetActive(true);
                    }
                }
                break;

            case 6:
                for (int i = 0; i < p.pageObjects.Length; i++)
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage7[i] == 1)
                    {
                        p.pageObjects[i].SetActive(true);
                    }
                }
                break;

            case 7:
                for (int i = 0; i < p.pageObjects.Length; i++)
                {
                    if (SaveState.main.coreGameData.scrapbookUnlockedPage8[i] == 1)
                    {
                        p.pageObjects[i].SetActive(true);
                    }
                }
                break;
        }
     
        return;
    }
    public void HideAll()
    {
        // this should disable every panel and object in the scrapbook page
        foreach (var p in scrapbookPages)
        {
            // Pages with no panel assigned are skipped here, while every entry in pageObjects is
            // deactivated unconditionally.
            if (p.pagePanel)
            {
                p.pagePanel.SetActive(false);
            }

            foreach (var o in p.pageObjects)
            {
                o.SetActive(false);
            }
        }

        return; 
    }

    /// <summary>
    /// A page of -1 leaves any already queued unlock in place rather than clearing it; otherwise
    /// the page and object are stored for EndReadingLetter to write.
    /// </summary>
    public void ShowLetter(Sprite showSprite, int addToScrapbookPage, int addToScrapbookObject, ReadLetter callback)
    {
        readingLetter = true;
        useCallback = callback;

        if (addToScrapbookPage != -1)
        {
            queuedScrapbookAdditionPage = addToScrapbookPage;
            queuedScrapbookAdditionObject = addToScrapbookObject;
        }

        uiLetterImage.sprite = showSprite;
        uiLetterPanel.SetActive(true);

        // RevealGameplayElements(false) is called and both the move and look components are locked
        // until EndReadingLetter frees them.
        UiController.ui.RevealGameplayElements(false);

        PlayerController.main.playerMoveComponent.LockPlayer();
        PlayerController.main.playerLookComponent.LockPlayer();

        return;
    }

    public void EndReadingLetter()
    {     
        readingLetter = false;

        PlayerController.main.playerLookComponent.InteractCooldown();

        UiController.ui.RevealGameplayElements(false);
        PlayerController.main.playerMoveComponent.FreePlayer();
        PlayerController.main.playerLookComponent.FreePlayer();

        uiLetterPanel.SetActive(false);
        uiLetterImage.sprite = null;

        // The callback runs before the scrapbook write and is cleared so it fires once per letter.
        if (useCallback)
        {
            useCallback.EndReadingLetter();
            useCallback = null;
        }

        // Nothing queued: return before touching save data, with readingLetter already false and
        // the player freed.
        if(queuedScrapbookAdditionPage == -1)
        {
            // do not attempt to add a scrapbook entry, skip
            return;
        }

        // if this is a new thing it pops up, otherwise no
        bool wasAlready = false;

        // Same check-then-set as TriggerUnlockScrapbook: the popup appears only when the slot was
        // not already 1, so rereading a letter changes nothing visible. A page outside 0 to 7
        // writes nothing but still shows the popup.
        switch (queuedScrapbookAdditionPage)
        {
            case 0:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage1[queuedScrapbookAdditionObject] == 1)
                {
                    wasAlready = true;
                }
                SaveState.main.coreGameData.scrapbookUnlockedPage1[queuedScrapbookAdditionObject] = 1;
                break;
            case 1:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage2[queuedScrapbookAdditionObject] == 1)
                {
                    wasAlready = true;
                }

                SaveState.main.coreGameData.scrapbookUnlockedPage2[queuedScrapbookAdditionObject] = 1;
                break;
            case 2:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage3[queuedScrapbookAdditionObject] == 1)
                    wasAlready = true;
                SaveState.main.coreGameData.scrapbookUnlockedPage3[queuedScrapbookAdditionObject] = 1;

                break;
            case 3:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage4[queuedScrapbookAdditionObject] == 1) 
                    wasAlready = true;
                SaveState.main.coreGameData.scrapbookUnlockedPage4[queuedScrapbookAdditionObject] = 1;

                break;
            case 4:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage5[queuedScrapbookAdditionObject] == 1) 
                    wasAlready = true;
                SaveState.main.coreGameData.scrapbookUnlockedPage5[queuedScrapbookAdditionObject] = 1;

                break;
            case 5:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage6[queuedScrapbookAdditionObject] == 1) 
                    wasAlready = true;
                SaveState.main.coreGameData.scrapbookUnlockedPage6[queuedScrapbookAdditionObject] = 1;

                break;
            case 6:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage7[queuedScrapbookAdditionObject] == 1) 
                    wasAlready = true;
                SaveState.main.coreGameData.scrapbookUnlockedPage7[queuedScrapbookAdditionObject] = 1;

                break;
            case 7:
                if (SaveState.main.coreGameData.scrapbookUnlockedPage8[queuedScrapbookAdditionObject] == 1) 
                    wasAlready = true;
                SaveState.main.coreGameData.scrapbookUnlockedPage8[queuedScrapbookAdditionObject] = 1;

                break;
        }

        if (!wasAlready)
        {
            NewScrapbookEntry();
        }

        // Reset so the next letter with no unlock does not replay this one.
        queuedScrapbookAdditionPage = -1;
        queuedScrapbookAdditionObject = -1;
        return;
    }


    /// <summary>
    /// Reactivates the popup at full opacity; each call starts another fade coroutine alongside any
    /// already running.
    /// </summary>
    public void NewScrapbookEntry()
    {
        uiScrapbookNewEntry.SetActive(true);
        uiScrapbookNewEntry.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        StartCoroutine(FadeNewEntry());
    }
    /// <summary>
    /// Plays the entry sound at once, waits 2 s, then fades the popup's alpha from 1 to 0 over
    /// about 1 s before deactivating it.
    /// </summary>
    IEnumerator FadeNewEntry()
    {
        AudioController.main.PlaySoundOnChannel(newScrapbookEntrySound, AudioController.Channel.Ui);

        yield return new WaitForSeconds(2f);
        var im = uiScrapbookNewEntry.GetComponent<Image>();

        float t = 0f;

        while (t < 1f)
        {
            im.color = new Color(1f, 1f, 1f, 1f - t);
            t += Time.deltaTime;
            yield return null;
        }

        uiScrapbookNewEntry.SetActive(false);
    }
}
