/*
 * Hinged drawer or lid that rotates between its placed rotation and openAmount when tapped, saving
 * state 1 for open and 0 for closed. The items in toggleItems are tappable only while it is open.
 * ToggleItems applies this after each swing, on load and at startup through PostStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrawerSwing : Interactive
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

    void Awake()
    {
        // Captured in Awake, before the first swing, as the closed rotation.
        closedAmount = transform.localEulerAngles;
    }

    //-----INTERACT-----
    public override void Interact()
    {
        base.Interact();
        StartCoroutine(AnimateDoor());
    }
    IEnumerator AnimateDoor()
    {
        float t = 0;

        Vector3 startRot = transform.localEulerAngles;
        Vector3 targetRot = isOpen ? closedAmount : openAmount;

        while (t < 1)
        {
            // Each axis is interpolated with LerpAngle, which takes the shorter way round: from
            // 350 to 10 degrees it passes through 0 and covers 20 degrees rather than 340.
            transform.localEulerAngles = new Vector3(Mathf.LerpAngle(startRot.x, targetRot.x, t), Mathf.LerpAngle(startRot.y, targetRot.y, t), Mathf.LerpAngle(startRot.z, targetRot.z, t));

            t += Time.deltaTime / 0.25f;
            yield return null;
        }

        // Snaps to the exact target, because the last frame in the loop used a t below 1.
        transform.localEulerAngles = targetRot;
        isOpen = !isOpen;

        //Toggle Items on New State
        ToggleItems();

        // Saved after the flip: 1 when open and 0 when closed, the codes SetState reads.
        interactiveState = isOpen ? 1 : 0;
        SaveState.main.InteractiveStateChanged(this);

        SetInteractiveReady();
    }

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

    //-----PLAY SFX-----
    public override void PlayInteractSound()
    {
        audioSource.PlayOneShot((isOpen) ? closeSound : openSound);
    }

    //-----LOAD STATE-----
    public override void SetState(int state)
    {
        base.SetState(state);

        if (state == 1)
        {
            //Open
            isOpen = true;
            transform.localEulerAngles = openAmount;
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
        ToggleItems();
    }
}
