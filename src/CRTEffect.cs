/*
 * Post-processes each rendered frame through a material, setting its "_Gamma" from the brightness
 * setting and its "_HorrorBlend" from whether the wailer is being looked at.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CRTEffect : MonoBehaviour
{
    public Material material;
    public float flickerAmount;
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The blit runs before the parameters change, so values set here show on the next frame.
        Graphics.Blit(source, destination, material);

        float flickerRoll = Random.Range(0.0f, 100.0f);
        if (GameSettings.main)
        {
            material.SetFloat("_Gamma", GameSettings.main.settingBrightness);
        }
        if (AiController.ai)
        {
            // The roll covers 0 to 100, so about 30% of frames show no horror even while the
            // wailer is watched; the other frames get a random blend.
            if(AiController.ai.wailer.isBeenLookedAt == false || flickerRoll < 30.0f)
            {
                material.SetFloat("_HorrorBlend", 0);
            } else
            {
                material.SetFloat("_HorrorBlend", Random.Range(0.0f, 1.0f));
            }
        } else
        {
            material.SetFloat("_HorrorBlend", flickerAmount);
        }
    }
}
