/*
 * Water valve that consumes a Valve item from the inventory. Interact saves state 2 at once and
 * starts TurnValve. TurnValve shows the valve, removes the blockers, spins the valve and lowers
 * the water over one second, then after timed waits activates the wailer, shows its tutorial,
 * saves the game and plays a radio line. SetState(2) jumps straight to the finished result on
 * load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractiveQuestValve : Interactive
{
    public GameObject valveObject;
    public AudioClip valveTurnSound;
    public Transform waterDisplay;

    public GameObject[] blockers;

    public override void Interact()
    {
        base.Interact();

        if (HasValve())
        {
            UiController.ui.DisplayGenericPrompt("Valve used", 1.5f);
            StartCoroutine(TurnValve());

            // Saved before the coroutine runs, so the later SaveGame already includes it.
            UpdateAndSaveState(2);
        }
        else
        {
            UiController.ui.DisplayGenericPrompt("Needs a valve...", 1.5f);
            SetInteractiveReady();
        }
    }

    //-----LOAD STATE-----
    public override void SetState(int state)
    {
        base.SetState(state);

        if (state == 2)
        {
            DisableInteractive();
            foreach (GameObject blocker in blockers)
            {
                Destroy(blocker);
            }

            waterDisplay.gameObject.SetActive(false);
            AiController.ai.ActivateWailer();

            valveObject.SetActive(true);
        }
    }

    //-----USE-----
    bool HasValve()
    {
        return Inventory.main.FindAndExpend("Valve");
    }
    IEnumerator TurnValve()
    {
        valveObject.SetActive(true);

        foreach (GameObject blocker in blockers)
        {
            Destroy(blocker);
        }

        if (valveTurnSound)
        {
            audioSource.PlayOneShot(valveTurnSound);
        }

        float t = 1;
        while (t > 0)
        {
            // At 150 degrees per second over the one-second loop the valve turns roughly 150
            // degrees, while the water's Y moves from -4.29 to -8 as 1 - t rises from 0.
            valveObject.transform.Rotate(new Vector3(0, 0, 150) * Time.deltaTime);
            waterDisplay.localPosition = Vector3.Lerp(new Vector3(-13.95f, -4.29f, 4.42f), new Vector3(-13.95f, -8, 4.42f), (1 - t));

            t -= Time.deltaTime;
            yield return null;
        }

        // Counting from the end of the loop: wailer at 1.5 seconds, tutorial at 3.5, save at 4 and
        // radio at 5.5.
        yield return new WaitForSeconds(1.5f);

        AiController.ai.ActivateWailer();
        yield return new WaitForSeconds(2);

        UiController.ui.ShowTutorialWailer();
        yield return new WaitForSeconds(0.5f);
        SaveState.main.SaveGame();

        yield return new WaitForSeconds(1.5f);
        UiController.ui.uiRadio.Talk(3);
    }
}
