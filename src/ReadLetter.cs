/*
 * Handles a readable letter. A normal letter opens in the scrapbook viewer with gameplay UI
 * hidden. A letter tied to a scrapbook entry and set to be removed saves state 1 and destroys
 * itself. Any other letter stays usable, with a short cooldown after closing. A secret letter
 * instead resets key status, swaps two objects and, after 3.5 seconds, loads another level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReadLetter : Interactive
{
    public Sprite showLetter;
    public bool isSecretLetter = false;
    public GameObject activateSecretLetter;
    public GameObject deactivateSecretLetter;

    public int unlockScrapbookPage = -1;
    public int unlockScrapbookObject = -1;
    public bool removeAfterAddedToScrapbook = true;
    /// <summary>
    /// Set by EndReadingLetter and counted down in FixedUpdate, and Interact is ignored while it is
    /// above zero.
    /// </summary>
    private float readCooldown = 0;

    private IEnumerator LoadDream()
    {
        activateSecretLetter.SetActive(true);
        deactivateSecretLetter.SetActive(false);
        yield return new WaitForSeconds(3.5f);
        PlayerController.main.LoadLevel(11, 0, 1);
    } 

    public override void Interact()
    {
        // The secret path skips base.Interact and the cooldown check.
        if (isSecretLetter)
        {
            SaveState.main.ResetKeyStatus();
            StartCoroutine(LoadDream());
        }
        else
        {
            if (readCooldown > 0) { return; }
            base.Interact();
            UiController.ui.uiScrapbook.ShowLetter(showLetter, unlockScrapbookPage, unlockScrapbookObject, this);
            UiController.ui.HideGameplayElements(true);
            if (unlockScrapbookPage != -1 && removeAfterAddedToScrapbook == true)
            {
                // Saving state 1 first means SetState destroys the letter again on the next load.
                UpdateAndSaveState(1);
                Destroy(gameObject);
            }
            else
            {
                SetInteractiveReady();
            }
        }
    }

    public void EndReadingLetter()
    {
        // Blocks reopening for 0.3 seconds after closing.
        readCooldown = 0.3f;
        UiController.ui.RevealGameplayElements(false);
    }

    private void FixedUpdate()
    {
        if (readCooldown > 0)
        {
            readCooldown -= Time.deltaTime;
        }
    }

    public override void SetState(int state)
    {
        base.SetState(state);
        if (state == 1)
        {
            Destroy(gameObject);
        }
    }

    public override void PlayInteractSound()
    {
        // Plays the interact sound on the UI channel.
        AudioController.main.PlaySoundOnChannel(interactSound, AudioController.Channel.Ui);
    }

}
