/*
 * Lever that rotates between its starting rotation and openAmount over a quarter second on each
 * tap. It fires activateOnUse as the pull starts, not when it ends, and keeps no saved state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PullLever : Interactive
{
    public bool canOnlyBePulledOnce;
    //Addt. SFX
    public AudioClip openSound;
    public AudioClip closeSound;
    //Setup
    public Vector3 openAmount;
    Vector3 closedAmount;
    //State
    bool isOpen;
    public Trigger activateOnUse;

    void Start()
    {
        // Captured in Start as the closed rotation.
        closedAmount = transform.localEulerAngles;
    }

    //-----INTERACT-----
    public override void Interact()
    {
        base.Interact();
        StartCoroutine(AnimateDoor());

        if (activateOnUse)
        {
            activateOnUse.TriggerActivate();
        }
    }
    IEnumerator AnimateDoor()
    {
        float t = 0;

        Vector3 startPos = transform.localEulerAngles;
        Vector3 targetPos = isOpen ? closedAmount : openAmount;

        while (t < 1)
        {
            transform.localEulerAngles = new Vector3(Mathf.LerpAngle(startPos.x, targetPos.x, t), Mathf.LerpAngle(startPos.y, targetPos.y, t), Mathf.LerpAngle(startPos.z, targetPos.z, t));

            t += Time.deltaTime / 0.25f;
            yield return null;
        }

        transform.localEulerAngles = targetPos;
        isOpen = !isOpen;

        // A once-only lever never clears interactiveInUse, so later taps are ignored.
        if (!canOnlyBePulledOnce)
        {
            SetInteractiveReady();
        }
    }

    //-----PLAY SFX-----
    public override void PlayInteractSound()
    {
        // Chosen before isOpen flips, so a closed lever plays openSound and an open one
        // closeSound.
        audioSource.PlayOneShot((isOpen) ? closeSound : openSound);
    }
}
