/*
 * Keypad that asks the UI for a numeric code, passing itself so that Complete can be called back;
 * Complete saves state 1, and from then on taps are ignored. SetState(1) disables it again on
 * load.
 */
using UnityEngine;

public class DoorCode : Interactive
{
    public int[] doorCode;
    public Door useDoor;

    public override void Interact()
    {
        if (interactiveState == 1) return;

        UiController.ui.RequestDoorCode(doorCode, this);
        base.Interact();
        SetInteractiveReady();
    }

    public void Complete()
    {
        interactiveState = 1;
        SaveState.main.InteractiveStateChanged(this);
    }

    //-----LOAD STATE-----
    public override void SetState(int state)
    {
        base.SetState(state);

        if (state == 1)
        {
            DisableInteractive();
        }
    }
}
