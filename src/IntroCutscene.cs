/*
 * Intro scene that makes both texts fully transparent, waits 1.5 seconds, then loads the scene at
 * build index 13.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroCutscene : MonoBehaviour
{
    public Text text1;
    public Text text2;
    float t;

    void Start()
    {
        StartCoroutine(IntroCutsceneLoop());
    }
    IEnumerator IntroCutsceneLoop()
    {
        text1.color = new Color(0, 0, 0, 0);
        text2.color = new Color(0, 0, 0, 0);

        yield return new WaitForSeconds(1.5f);

        SceneManager.LoadScene(13);
    }
}
