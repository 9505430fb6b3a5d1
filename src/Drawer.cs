/*
 * Sliding drawer that moves between its placed position and openAmount when tapped, saving state 1
 * for open and 0 for closed. The items in toggleItems can be picked up only while the drawer is
 * open. ToggleItems sets their active flag and colliders to match isOpen, and it runs after every
 * slide, on load through SetState and once at startup through PostStart. The first tap can also
 * show a one-time pickup tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Drawer : Interactive
{
    //Toggle with open or closed
    public Item[] toggleItems;
    //Addt. SFX
    public AudioClip openSound;
    public AudioClip closeSound;
    //Setup
    public Vector3 openAmount;
    Vector3 closedAmount;
    //State
    bool isOpen;

    public bool tutorialDisplayPickup;

    void Awake()
    {
        // Recorded in Awake so the closed position is the scene placement, taken before any slide
        // moves the drawer.
        closedAmount = transform.localPosition;
    }

    //-----INTERACT-----
    public override void Interact()
    {
        base.Interact();
        StartCoroutine(AnimateDoor());

        if (tutorialDisplayPickup)
        {
            tutorialDisplayPickup = false;
            UiController.ui.DisplayTutorialPrompt("Tap on items to pick them up...", UiController.TutorialPrompt.ItemPickup);
        }
    }
    IEnumerator AnimateDoor()
    {
        float t = 0;

        Vector3 startPos = transform.localPosition;
        Vector3 targetPos = isOpen ? closedAmount : openAmount;

        while (t < 1)
        {
            transform.localPosition = Vector3.Lerp(startPos, targetPos, t);

            // Dividing by 0.25 makes the slide last a quarter second; the last frame inside the
            // loop uses a t below 1, so the line after the loop snaps to the exact target.
            t += Time.deltaTime / 0.25f;
            yield return null;
        }

        transform.localPosition = targetPos;
        isOpen = !isOpen;

        //Toggle Items on New State
        foreach (Item item in toggleItems)
        {
            item.SetItemActive(isOpen);
        }

        // isOpen has already flipped, so the saved code describes the new position.
        interactiveState = isOpen ? 1 : 0;
        SaveState.main.InteractiveStateChanged(this);

        SetInteractiveReady();
    }

    //-----PLAY SFX-----
    public override void PlayInteractSound()
    {
        audioSource.PlayOneShot((isOpen) ? closeSound : openSound);
    }

    //-----TOGGLE ITEMS-----
    public void ToggleItems()
    {
        if (isOpen && toggleItems.Length > 0)
        {
            foreach (Item item in toggleItems)
            {
                item.SetItemActive(true);
            }
        }
        else if (toggleItems.Length > 0)
        {
            foreach (Item item in toggleItems)
            {
                item.SetItemActive(false);
            }
        }
    }

    //-----LOAD STATE-----
    public override void SetState(int state)
    {
        base.SetState(state);

        if (state == 1)
        {
            //Open
            isOpen = true;
            transform.localPosition = openAmount;
        }
        else if (state == 0)
        {
            //Closed
            isOpen = false;
        }

        ToggleItems();
    }

    public override void PostStart()
    {
        base.PostStart();
        // isOpen starts false, so items in a drawer that starts closed begin with their colliders
        // off.
        ToggleItems();
    }
}
