/*
 * Hands itself to UiController when used, and offers a coroutine that blocks reuse for half a
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractiveUseStorageBox : Interactive
{
    /// <summary>
    /// Assigned in Awake to the most recently awakened box.
    /// </summary>
    public static InteractiveUseStorageBox main;

    private void Awake()
    {
        main = this;
    }

    public override void Interact()
    {
        base.Interact();
        UiController.ui.StorageBoxUsed(this);
    }

    /// <summary>
    /// Must be run with StartCoroutine, because the wait and re-enable happen only when it is
    /// stepped as a coroutine.
    /// </summary>
    public IEnumerator DelayUse()
    {
        DisableInteractive();
        yield return new WaitForSeconds(.5f);
        SetInteractiveReady();
    }
}
