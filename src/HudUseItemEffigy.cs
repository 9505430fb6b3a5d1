/*
 * Plays the snap particles before the shared item activation.
 */
using UnityEngine;

public class HudUseItemEffigy : HudUseItem
{
    public ParticleSystem snapFx;
    public override void ActivateItem()
    {
        // Passing true also plays child particle systems.
        snapFx.Play(true);
        base.ActivateItem();
    }
}
