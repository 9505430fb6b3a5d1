/*
 * Drives the weapon animator's walk speed from player movement.
 */
using UnityEngine;

public class HudWeapon : MonoBehaviour
{
    public Animator anim;

    private void Update()
    {
        // For example, a velocity of 9 gives 0.5.
        anim.SetFloat("WalkSpeed", (PlayerController.main.playerMoveComponent.currentVelocity / 18));
    }
}
