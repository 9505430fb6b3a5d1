/*
 * Runs every rendered camera frame through a full-screen material. It uses the horror material in
 * menus (when there is no player) or in normal play, and the dream material when the player's
 * dream flag is set. Each branch also animates shader parameters from the wailer's state. It also
 * copies the brightness setting into both materials' gamma, which a later frame's blit picks up.
 */
using UnityEngine;

public class CameraRenderPostProcess : MonoBehaviour
{
	public Material horrorMaterial;
	public Material dreamMaterial;

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		//We want to apply separate effects if in menu or in game...
		if (PlayerController.main == false)
		{
			Graphics.Blit(source, destination, horrorMaterial);

			if (GameSettings.main)
			{
				horrorMaterial.SetFloat("_Gamma", GameSettings.main.settingBrightness);
				dreamMaterial.SetFloat("_Gamma", GameSettings.main.settingBrightness);
			}
			return;
		}
		if (PlayerController.main.useDreamFx == true)
		{
			Graphics.Blit(source, destination, dreamMaterial);

			float flickerRoll = Random.Range(0f, 100f);
			// flickerRoll lies in 0 to 100. While the wailer is watched, about 70 percent of
			// frames get a random horror blend and the rest get none.
			if (AiController.ai.wailer.isBeenLookedAt == true && flickerRoll >= 30f)
				dreamMaterial.SetFloat("_HorrorBlend", Random.Range(0f, 1f));
			else
				dreamMaterial.SetFloat("_HorrorBlend", 0f);

			if (GameSettings.main)
			{
				horrorMaterial.SetFloat("_Gamma", GameSettings.main.settingBrightness);
				dreamMaterial.SetFloat("_Gamma", GameSettings.main.settingBrightness);
			}
		}
		else
		{
			Graphics.Blit(source, destination, horrorMaterial);


			// The bulge distortion shows only while the wailer is looked at and no grab,
			// securityUp, effigy freeze or sanity protection is active; otherwise it resets to 0.
			if (AiController.ai.wailer.isBeenLookedAt == true && PlayerController.main.beingGrabbedByWailer == false && UiController.ui.securityUp == false 
				&& AiController.ai.wailer.frozenByEffigy == false && PlayerController.main.powerupProtectedBySanityProtect == false)
			{
				horrorMaterial.SetFloat("_BulgeAmount", Random.Range(0f, 0.6f));
			}
			else
			{
				horrorMaterial.SetFloat("_BulgeAmount", 0f);
			}

			if (GameSettings.main)
			{
				horrorMaterial.SetFloat("_Gamma", GameSettings.main.settingBrightness);
				dreamMaterial.SetFloat("_Gamma", GameSettings.main.settingBrightness);
			}
		}
    }
}
