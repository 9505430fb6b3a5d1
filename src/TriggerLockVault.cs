/*
 * Locks the linked vault after the base trigger activation runs.
 */
using UnityEngine;

public class TriggerLockVault : Trigger
{
    public TriggerOpenVault vault;

    public override void TriggerActivate()
    {
        base.TriggerActivate();

        vault.Lock();
    }
}
