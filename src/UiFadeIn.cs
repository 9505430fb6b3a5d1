/*
 * Fades a black image to clear: for the first 0.5 s of the 1.5 s timer its colour is untouched,
 * then alpha equals the time left, ending at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiFadeIn : MonoBehaviour
{
    public Image useImage;

    float fade = 1.5f;
    bool active = true;

    private void FixedUpdate()
    {
        if (!active)
        {
            return;
        }

        fade -= Time.deltaTime;

        if (fade < 1f)
        {
            useImage.color = new Color(0f, 0f, 0f, fade);
        }


        if (fade <= 0f)
        {
            useImage.color = new Color(0f, 0f, 0f, 0f);

            active = false;
        }
    }

}
