/*
 * Sets the player's adrenaline flag for the powerup's lifetime, raising it in StartUsage and
 * clearing it in EndUsage.
 */
using UnityEngine;

public class PowerupAdrenaline : Powerup
{
    public override void StartUsage()
    {
        base.StartUsage();
        PlayerController.main.powerupAdrenalineActive = true;
    }
    public override void EndUsage()
    {
        base.EndUsage();
        PlayerController.main.powerupAdrenalineActive = false;
    }
}
