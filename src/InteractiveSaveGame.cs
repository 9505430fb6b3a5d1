/*
 * Save point that writes the current scene's build index into the save data before saving. It
 * refuses during the endgame without marking itself in use, and it accepts taps again three
 * seconds after a save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InteractiveSaveGame : Interactive
{
    public override void Interact()
    {
        if (PlayerController.main.isEndgame == true)
        {
            UiController.ui.DisplayGenericPrompt("Cannot save at this time...", 1.5f);
            return;
        }
        base.Interact();

        SaveState.main.coreGameData.currentLevel = SceneManager.GetActiveScene().buildIndex;
        SaveState.main.SaveGame();
        UiController.ui.DisplayGenericPrompt("Game Saved...", 1);
        StartCoroutine(Reactivate());
    }
    IEnumerator Reactivate()
    {
        yield return new WaitForSeconds(3);
        SetInteractiveReady();
    }
}
