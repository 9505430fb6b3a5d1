/*
 * Shows or hides the HUD tablet weapon object on request.
 */
using UnityEngine;

public class PlayerCombat : MonoBehaviour
{
    public GameObject hudWeaponTablet;

    public void SetTabletRevealed(bool setTo)
    {
        hudWeaponTablet.SetActive(setTo);
    }
}
