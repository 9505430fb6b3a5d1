/*
 * Sword that turns its object 90 degrees on Z over one second per tap, asks the bookcase to check
 * its sequence, and saves the resulting angle as its state; SetState writes that angle back on
 * load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractiveQuestTurnSword : Interactive
{
    public Transform turnObject;
    public QuestSwordBookcase mainBookcase;

    public override void Interact()
    {
        base.Interact();
        StartCoroutine(Turn());
    }
    IEnumerator Turn()
    {
        float t = 0;

        Vector3 startRot = turnObject.eulerAngles;
        // Vector3.Lerp moves the Z value straight from the start to the start plus 90.
        Vector3 targetRot = turnObject.eulerAngles + new Vector3(0, 0, 90);

        while (t < 1)
        {
            turnObject.eulerAngles = Vector3.Lerp(startRot, targetRot, t);

            t += Time.deltaTime;
            yield return null;
        }

        turnObject.eulerAngles = targetRot;
        mainBookcase.CheckSequence();

        // Unity reads the angle back in the range 0 to 360, so a turn from 270 to 360 saves 0.
        UpdateAndSaveState(Mathf.RoundToInt(turnObject.eulerAngles.z));
        SetInteractiveReady();
    }

    //-----LOAD STATE-----
    public override void SetState(int state)
    {
        base.SetState(state);

        turnObject.eulerAngles = new Vector3(turnObject.eulerAngles.x, turnObject.eulerAngles.y, state);

        mainBookcase.CheckSequence();
    }

    //-----USE-----
    public float GetAngle()
    {
        // Reads the Z angle, the one that turns and saved state use.
        return Mathf.Round(turnObject.eulerAngles.z);
    }
}
