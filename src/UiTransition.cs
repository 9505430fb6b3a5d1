/*
 * Fades a full-screen image between clear and opaque black to cover scene transitions. isFading
 * blocks any new fade while one is running, so calls made mid-fade are dropped rather than queued;
 * the intro fade started in Start blocks calls the same way. The fade-in variants leave the image
 * active and opaque. The fade-out variants end transparent and deactivate the image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiTransition : MonoBehaviour
{

    public Image transitionImage;


    /// <summary>
    /// Set at the start of each coroutine and cleared when it finishes.
    /// </summary>
    bool isFading;
    float fadeStartDelay;
    public bool useIntroFade;

    public void FadeIn()
    {
        if (isFading) return;

        StartCoroutine(FadeInTimed());
    }

    public void FadeInSlow()
    {
        if (isFading) return;
        StartCoroutine(FadeInSlowTimed());
    }

    void Start()
    {
        if (useIntroFade) StartCoroutine(FadeOutIntro());
    }


    public void FadeOut()
    {
        if (isFading) return;

        StartCoroutine(FadeOutTimed());
    }

    IEnumerator FadeInTimed()
    {
        isFading = true;
        transitionImage.gameObject.SetActive(true);
        float t = 0;
        transitionImage.color = new Color(0, 0, 0, 0);
        yield return new WaitForSeconds(.04f);

        // Each frame adds deltaTime / 0.3 to t, so the fade lasts about 0.3 s; at 60 fps that is
        // about 0.056 per frame, or roughly 18 frames. Alpha is set exactly once the loop ends,
        // since the last frame stops short of 1.
        while (t < 1)
        {
            transitionImage.color = new Color(0, 0, 0, t);
            t += Time.deltaTime / .3f;
            yield return null;
        }
        transitionImage.color = new Color(0, 0, 0, 1);

        isFading = false;
        yield break;
    }

    IEnumerator FadeOutTimed()
    {
        isFading = true;
        transitionImage.gameObject.SetActive(true);
        float t = 0;
        transitionImage.color = new Color(0, 0, 0, 1);
        yield return new WaitForSeconds(.04f);


        while (t < 1)
        {
            transitionImage.color = new Color(0, 0, 0, 1 - t);
            t += Time.deltaTime / .3f;
            yield return null;
        }
        transitionImage.color = new Color(0, 0, 0, 0);

        isFading = false;
        transitionImage.gameObject.SetActive(false);
        yield break;


    }

    /// <summary>
    /// Holds fully black for 1.2 s, then clears over 1.5 s.
    /// </summary>
    IEnumerator FadeOutIntro()
    {
        isFading = true;
        transitionImage.gameObject.SetActive(true);
        float t = 0;
        transitionImage.color = new Color(0, 0, 0, 1);
        yield return new WaitForSeconds(1.2f);


        while (t < 1)
        {
            transitionImage.color = new Color(0, 0, 0, 1 - t);
            t += Time.deltaTime / 1.5f;
            yield return null;
        }
        transitionImage.color = new Color(0, 0, 0, 0);

        isFading = false;
        transitionImage.gameObject.SetActive(false);
        yield break;


    }

    /// <summary>
    /// Same as FadeInTimed but the fade runs over 1.3 s.
    /// </summary>
    IEnumerator FadeInSlowTimed()
    {
        isFading = true;
        transitionImage.gameObject.SetActive(true);
        float t = 0;
        transitionImage.color = new Color(0, 0, 0, 0);
        yield return new WaitForSeconds(.04f);

        while (t < 1)
        {
            transitionImage.color = new Color(0, 0, 0, t);
            t += Time.deltaTime / 1.3f;
            yield return null;
        }
        transitionImage.color = new Color(0, 0, 0, 1);

        isFading = false;
        yield break;
    }
}
