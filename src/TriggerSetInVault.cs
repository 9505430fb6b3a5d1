/*
 * Sets the level's player-in-vault flag to setTo when a Player-tagged collider enters.
 */
using UnityEngine;

public class TriggerSetInVault : MonoBehaviour
{
    public bool setTo;

    public void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player")
        {
            LevelController.main.SetPlayerInVault(setTo);
        }
    }
}
