/*
 * Shows the current level name in upper case under a first text line, fading each line in one
 * after the other, holding, then fading both out and deactivating itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiEntering : MonoBehaviour
{
    public Text text1;
    public Text text2;

    float t = 0f;

    public void RevealText()
    {
        gameObject.SetActive(true);
        text2.text = LevelController.main.levelName.ToUpper();

        StartCoroutine(FadeWords());    
    }

    /// <summary>
    /// Timeline: 0.25 s blank, text1 fades in over about 1 s, 0.5 s pause, text2 fades in over
    /// about 1 s, 2 s hold, both fade out over about 1 s, roughly 5.75 s in total.
    /// </summary>
    IEnumerator FadeWords()
    {
        text1.color = new Color(0f, 0f, 0f, 0f);
        text2.color = new Color(0f, 0f, 0f, 0f);
        yield return new WaitForSeconds(0.25f);
        t = 0f;
        while(t < 1f)
        {
            text1.color = new Color(0.9f, 0.9f, 0.9f, t);
            t += Time.deltaTime / 1f;
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        t = 0f;
        while (t < 1f)
        {
            text2.color = new Color(0.9f, 0.9f, 0.9f, t);
            t += Time.deltaTime / 1f;
            yield return null;
        }

        yield return new WaitForSeconds(2f);

        t = 0f;
        while (t < 1f)
        {
            text1.color = new Color(0.9f, 0.9f, 0.9f, 1f - t);
            text2.color = new Color(0.9f, 0.9f, 0.9f, 1f - t);
            t += Time.deltaTime / 1f;
            yield return null;
        }

        text1.color = new Color(0f, 0f, 0f, 0f);
        text2.color = new Color(0f, 0f, 0f, 0f);

        gameObject.SetActive(false);
    }
}
