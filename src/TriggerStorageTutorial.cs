/*
 * Shows the storage box tutorial after the base trigger activation runs.
 */
using UnityEngine;

public class TriggerStorageTutorial : Trigger
{
    public override void TriggerActivate()
    {
        base.TriggerActivate();

        UiController.ui.ShowTutorialStorageBox();
    }
}
