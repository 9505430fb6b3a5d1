/*
 * Adds to the base camera push a door that snaps shut and, after half a second, swings open with a
 * sound, with an optional second door mirroring it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransitionDoor : TransitionEffect
{
    public Transform door;
    public Transform doorSecondary;
    public AudioSource sourceToPlay;

    public override void ActivateEffect()
    {
        base.ActivateEffect();
        if (door)
            door.localEulerAngles = new Vector3(0, 0, -180);
        if (doorSecondary)
            doorSecondary.localEulerAngles = new Vector3(0, 0, -180);
        // The opening coroutine reads the main door, so without one neither door swings.
        if(door)
            StartCoroutine(DoorOpen());
    }

    IEnumerator DoorOpen()
    {
        yield return new WaitForSeconds(0.5f);
        sourceToPlay.Play();
        float t = 0;
        float startRot = door.localEulerAngles.z;
        // LerpAngle takes the shortest path, so from -180 the main door turns 90 degrees toward 90
        // and the second turns 90 degrees toward -90 in the other direction, over 1.5 s.
        float targetRot = 90;
        while (t < 1)
        {
            door.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(startRot, targetRot, t));
            if(doorSecondary)
                doorSecondary.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(startRot, -targetRot, t));
            t += Time.deltaTime / 1.5f;
            yield return null;
        }
        yield break;
    }
}
