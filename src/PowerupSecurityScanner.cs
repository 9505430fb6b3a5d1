/*
 * Shows the wailer on the security tablet for the powerup's duration and plays a UI click on every
 * one-second tick of the countdown.
 */
using UnityEngine;

public class PowerupSecurityScanner : Powerup
{
    public AudioClip soundUsageClick;
    public override void StartUsage()
    {
        base.StartUsage();
        UiController.ui.uiSecurityTablet.trackWailer = true;
    }
    public override void EndUsage()
    {
        base.EndUsage();
        UiController.ui.uiSecurityTablet.trackWailer = false;
    }
    public override void TickUsage()
    {
        AudioController.main.PlaySoundOnChannel(soundUsageClick, AudioController.Channel.Ui);
    }
}
