/*
 * Shows the wailer on the security tablet while active and plays UI clicks that come faster as the
 * player nears the wailer.
 */
using UnityEngine;

public class PowerupMotionTracker : Powerup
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

    float cooldown;
    private void FixedUpdate()
    {
        // The threshold is squared distance over 500: 10 units apart gives a click every 0.2 s, 50
        // units every 5 s.
        if (cooldown > (PlayerController.main.transform.position - AiController.ai.wailer.transform.position).sqrMagnitude/500.0f)
        {
            cooldown = 0;
            AudioController.main.PlaySoundOnChannel(soundUsageClick, AudioController.Channel.Ui);
        }
        cooldown += Time.deltaTime;
    }
}
