/*
 * Light fitting that, on each tap, toggles its Light and swaps its renderer between the material
 * it started with and offMaterial.
 */
using UnityEngine;

public class HangingLight : Interactive
{
    bool isOn = true;
    public Light lightSource; 

    //On Material
    Material onMaterial;
    //Off Material
    public Material offMaterial;
    //Base Renderer
    public Renderer baseRenderer;

    public override void PostStart()
    {
        if (baseRenderer)
        {
            // Saved in PostStart as the on-state material, so turning the light back on restores
            // it.
            onMaterial = baseRenderer.material;
        }
    }

    public override void Interact()
    {
        base.Interact();

        isOn = !isOn;
        lightSource.enabled = isOn;

        if (baseRenderer)
        {
            baseRenderer.material = isOn ? onMaterial : offMaterial;
        }

        SetInteractiveReady();
    }
}
