/*
 * Keeps the player's sanity-protect flag set from StartUsage until EndUsage, tying it to the
 * powerup's countdown.
 */
using UnityEngine;


public class PowerupSanityProtect : Powerup
{
    public override void StartUsage()
    {
        base.StartUsage();
        PlayerController.main.powerupProtectedBySanityProtect = true;
    }
    public override void EndUsage()
    {
        base.EndUsage();
        PlayerController.main.powerupProtectedBySanityProtect = false;
    }
}
