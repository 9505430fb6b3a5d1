/*
 * Adds to the base camera push an attic door animation, cross-faded to "open" over 0.2 s, and a
 * sound.
 */
using UnityEngine;

public class TransitionAttic : TransitionEffect
{
    public Animation door;
    public AudioSource sourceToPlay;
    public override void ActivateEffect()
    {
        base.ActivateEffect();
        door.Stop();
        door.CrossFade("open", 0.2f);
        sourceToPlay.Play();
    }
}
