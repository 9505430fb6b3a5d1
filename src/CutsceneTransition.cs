/*
 * Fades a full-screen image out at scene start, counts down endTime and then fades back in to
 * leave the scene. Leaving lowers the listed audio sources over three seconds and can pass a game
 * mode index and the player's fortune to ScoreController. It then waits three more seconds and
 * loads a scene by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CutsceneTransition : MonoBehaviour {
	public Image fadeImage;
    public float endTime;
    public float startDelay;
    public bool instantCut = false;
	public int sceneToLoad;

	/// <summary>
	/// Cleared when the exit begins, so FixedUpdate starts ExitLevel only once.
	/// </summary>
	bool active = true;

    /// <summary>
    /// -1 leaves ScoreController untouched.
    /// </summary>
    public int scoreControllerSetIndex = -1;

    public AudioSource[] fadeSources;

    public void Start ()
    {
        if(startDelay == 0)
        {
            // Fades the image's alpha to zero over one second.
            fadeImage.CrossFadeAlpha(0, 1, false);
        }
        else
        {
            StartCoroutine(DelayedStart());
        }
    }

    private void FixedUpdate()
    {
        if(!active) { return; }
        if(endTime > 0)
        {
            endTime -= Time.deltaTime;
        }
        else
        {
            active = false;
            if (instantCut == false)
            {
                fadeImage.CrossFadeAlpha(1, 1.5f, false);
            }
            else
            {
                // An almost instant fade gives a hard cut.
                fadeImage.CrossFadeAlpha(1, 0.04f, false);
            }
            StartCoroutine(ExitLevel());
        }
    }

    IEnumerator DelayedStart()
    {
        yield return new WaitForSeconds(startDelay);
        fadeImage.CrossFadeAlpha(0, 1, false);
    }

    IEnumerator ExitLevel ()
    {
        float t = 3;
        while (t > 0)
        {
            foreach (AudioSource source in fadeSources)
            {
                // Volume drops by one per second, so full-volume sources fall silent after about
                // one second of the three-second loop.
                source.volume -= Time.deltaTime;
            }
            t -= Time.deltaTime;
            yield return null;
        }

        if (scoreControllerSetIndex != -1)
        {
            ScoreController.main.currentGameModeIndex = scoreControllerSetIndex;
            ScoreController.main.currentScore = PlayerController.main.playerVitalsComponent.currentFortune;
        }

        yield return new WaitForSeconds(3);
		SceneManager.LoadScene(sceneToLoad);
    }

}
