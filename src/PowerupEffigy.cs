/*
 * Freezes the wailer for the powerup's duration, starting the effigy freeze on start and ending it
 * on end.
 */
using UnityEngine;

public class PowerupEffigy : Powerup
{
    public override void StartUsage()
    {
        base.StartUsage();
        AiController.ai.wailer.StartEffigyFreeze();
    }
    public override void EndUsage()
    {
        base.EndUsage();
        AiController.ai.wailer.EndEffigyFreeze();
    }
}
