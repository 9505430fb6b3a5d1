/*
 * Shows message as a generic prompt for displayTime seconds, default 1.5, after the base trigger
 * activates.
 */
using UnityEngine;

public class TriggerText : Trigger
{
    public string message;
    public float displayTime = 1.5f;

    public override void TriggerActivate()
    {
        base.TriggerActivate();

        UiController.ui.DisplayGenericPrompt(message, displayTime);
    }
}
