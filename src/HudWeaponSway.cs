/*
 * Tilts the held weapon against the player's look acceleration and eases it back to rest.
 */
using UnityEngine;

public class HudWeaponSway : MonoBehaviour
{
    private float swayX;
    private float swayY;

    private void Update()
    {
        swayX += (20 * PlayerController.main.playerLookComponent.lookAccellX) * Time.deltaTime;
        swayY += (20 * PlayerController.main.playerLookComponent.lookAccellY) * Time.deltaTime;
        // Decays the sway by five times its value per second, pulling it back to zero.
        swayX -= (swayX * 5) * Time.deltaTime; 
        swayY -= (swayY * 5) * Time.deltaTime;
        // Vertical sway sets pitch, and horizontal sway sets yaw in the opposite direction.
        transform.localEulerAngles = new Vector3(swayY, -swayX, 0);
    }
}
