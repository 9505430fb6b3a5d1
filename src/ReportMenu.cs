/*
 * Shows the end-of-run report. DisplayEarnings reads the score once and calls SortReportScore,
 * which reads the mode index, compares the score with the stored best for that mode and saves it
 * if it is beaten. The coroutine then reveals the labels, counts the score up with sounds, shows
 * the best, posts it to a leaderboard and finally shows the buttons. Mode 0 shows money, where
 * higher wins. Modes 1 to 5 show a time as minutes and seconds, where lower wins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReportMenu : MonoBehaviour {

    public int reportIndex = 0;

    public GameObject lootText;
    public Text cashText;
    public GameObject[] postButtons;

    public GameObject buttonLeaderboards;
    public GameObject buttonExit;

    public GameObject topScoreText;
    public Text topScore;

    public AudioSource goldSource;

    public AudioClip[]  goldClips;
    public AudioClip[]  timeClips;
    public AudioClip goldEnd;
    public AudioClip timeEnd;

    /// <summary>
    /// Indexed by reportIndex, so it needs an entry for each mode used.
    /// </summary>
    public string[] leaderboardIds;

    /// <summary>
    /// Set only inside SortReportScore, so it is valid only after that call.
    /// </summary>
    bool isPages = false;

    public void Start ()
    {
        // Hides everything the coroutine reveals step by step.
        lootText.SetActive(false);
        cashText.gameObject.SetActive(false);
        topScoreText.SetActive(false);
        topScore.gameObject.SetActive(false);
        StartCoroutine(DisplayEarnings());
        // Frees the cursor only when running in the editor.
        if(Application.isEditor)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    /// <summary>
    /// Formats a whole number of seconds as minutes and seconds, padded to two digits. For example,
    /// 125 gives 2 minutes and 5 seconds, so "02:05".
    /// </summary>
    string GetTimedNumber(int t)
    {
        float minutes;
        float seconds;
        // t / 60 is integer division, so the floor only confirms whole minutes.
        minutes = Mathf.Floor(t / 60);
        seconds = Mathf.RoundToInt(t % 60);

        string minutesString;
        string secondsString;
        minutesString = Mathf.RoundToInt(minutes).ToString();
        secondsString = Mathf.RoundToInt(seconds).ToString();

        if (minutes < 10)
        {
            minutesString = "0" + minutes.ToString();
        }

        if (seconds < 10)
        {
            secondsString = "0" + (Mathf.RoundToInt(seconds).ToString());
        }
        return minutesString + ":" + secondsString;
    }

    IEnumerator DisplayEarnings ()
    {
        // ConsumeScore is called once here; without a ScoreController the score is 0, and
        // SortReportScore takes the base mode.
        int theScoreIs = (ScoreController.main == null) ? 0 : ScoreController.main.ConsumeScore();
        // Must run before the isPages check below, because it sets isPages.
        int topScoreIs = SortReportScore(theScoreIs);

        if(isPages)
        {
            lootText.GetComponent<Text>().text = "CURRENT TIME";
            topScoreText.GetComponent<Text>().text = "YOUR BEST TIME";
        }

        yield return new WaitForSeconds(1.5f);
        lootText.SetActive(true);
        yield return new WaitForSeconds(.5f);
        cashText.gameObject.SetActive(true);
        float t = 0;
        // Counts up only for scores above 10, and smaller scores are shown at once.
        if(theScoreIs > 10)
        {
            while (t < 1)
            {
                if (isPages == false)
                {
                    // Shows the score scaled by progress; for example, 1000 at t = 0.5 shows $500.
                    cashText.text = "$" + Mathf.RoundToInt((theScoreIs * t)).ToString();
                }
                else
                {
                    cashText.text = GetTimedNumber(Mathf.RoundToInt(theScoreIs * t));
                }
                // t grows by twice the last frame's time each step, while each step also waits
                // 0.06 seconds of real time.
                t += Time.deltaTime / .5f;

                if (isPages == false)
                {
                    goldSource.PlayOneShot(goldClips[Random.Range(0, goldClips.Length)]);
                }
                else
                {
                    goldSource.PlayOneShot(timeClips[Random.Range(0, timeClips.Length)]);
                }

                yield return new WaitForSeconds(.06f);
            }
        }
        else
        {
            if (isPages == false)
            {
                cashText.text = "$" + theScoreIs;
            }
            else
            {
                cashText.text = GetTimedNumber(theScoreIs);
            }
        }
        goldSource.Stop();

        if (isPages == false)
        {
            goldSource.PlayOneShot(goldEnd);
        }
        else
        {
            goldSource.PlayOneShot(timeEnd);
        }
        if (isPages == false)
        {
            // Shows the exact score, because the count-up can stop short of it.
            cashText.text = "$" + theScoreIs.ToString();
        }
        else
        {
            cashText.text = GetTimedNumber(theScoreIs);
        }
        yield return new WaitForSeconds(1);
        
        if (isPages == false)
        {
            goldSource.PlayOneShot(goldEnd);
        }
        else
        {
            goldSource.PlayOneShot(timeEnd);
        }
        topScoreText.SetActive(true);

        if (isPages == false)
        {
            topScore.text = "$" + topScoreIs.ToString();
        }
        else
        {
            topScore.text = GetTimedNumber(topScoreIs);
        }

        Debug.Log("LEADERBOARD SCORE IS: " + topScoreIs.ToString());
        if (isPages == false)
        {
            GooglePlayController.main.AddLeaderboardScore(leaderboardIds[reportIndex], topScoreIs);
        }
        else
        {
            // Time modes are posted multiplied by 1000, so 125 seconds becomes 125000.
            GooglePlayController.main.AddLeaderboardScore(leaderboardIds[reportIndex], topScoreIs * 1000);
        }

        topScore.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        // The leaderboard button appears only when signed in, but the exit button always appears.
        if (GooglePlayController.main.signedIn)
        {
            buttonLeaderboards.SetActive(true);
        }
        buttonExit.SetActive(true);
    }

    /// <summary>
    /// Returns the best score for the current mode, after saving newScore if it beats the stored
    /// best. It also sets reportIndex and isPages. An index outside 0 to 5 returns 0.
    /// </summary>
    public int SortReportScore(int newScore)
    {
        int scoreIs = 0;
        // Without a ScoreController the mode defaults to 0.
        reportIndex = (ScoreController.main == null) ? 0 : ScoreController.main.ConsumeGameModeIndex();
        isPages = (reportIndex > 0);
        if (reportIndex == 0)
        {
            scoreIs = SaveStateLight.main.coreGameLightData.topScore_base;

            if (newScore > scoreIs)
            {
                scoreIs = newScore;
                SaveStateLight.main.coreGameLightData.topScore_base = newScore;
                SaveStateLight.main.SaveGame();
            }
        }

        if (reportIndex == 1)
        {
            scoreIs = SaveStateLight.main.coreGameLightData.topScore_pages01;
            // A stored 0 means no record yet, so it is replaced by 999999, which any real time
            // beats.
            scoreIs = (scoreIs == 0) ? 999999 : scoreIs;

            if (newScore < scoreIs)
            {
                scoreIs = newScore;
                SaveStateLight.main.coreGameLightData.topScore_pages01 = newScore;
                SaveStateLight.main.SaveGame();
            }
        }
        
        if (reportIndex == 2)
        {
            scoreIs = SaveStateLight.main.coreGameLightData.topScore_pages02;
            scoreIs = (scoreIs == 0) ? 999999 : scoreIs;

            if (newScore < scoreIs)
            {
                scoreIs = newScore;
                SaveStateLight.main.coreGameLightData.topScore_pages02 = newScore;
                SaveStateLight.main.SaveGame();
            }
        }
        
        if (reportIndex == 3)
        {
            scoreIs = SaveStateLight.main.coreGameLightData.topScore_pages03;
            scoreIs = (scoreIs == 0) ? 999999 : scoreIs;

            if (newScore < scoreIs)
            {
                scoreIs = newScore;
                SaveStateLight.main.coreGameLightData.topScore_pages03 = newScore;
                SaveStateLight.main.SaveGame();
            }
        }
        
        if (reportIndex == 4)
        {
            scoreIs = SaveStateLight.main.coreGameLightData.topScore_pages04;
            scoreIs = (scoreIs == 0) ? 999999 : scoreIs;

            if (newScore < scoreIs)
            {
                scoreIs = newScore;
                SaveStateLight.main.coreGameLightData.topScore_pages04 = newScore;
                SaveStateLight.main.SaveGame();
            }
        }
        
        if (reportIndex == 5)
        {
            scoreIs = SaveStateLight.main.coreGameLightData.topScore_pages05;
            scoreIs = (scoreIs == 0) ? 999999 : scoreIs;

            if (newScore < scoreIs)
            {
                scoreIs = newScore;
                SaveStateLight.main.coreGameLightData.topScore_pages05 = newScore;
                SaveStateLight.main.SaveGame();
            }
        }

        // For time modes with a first record, this is the new time; for example, stored 0 and
        // newScore 140 saves and returns 140.
        return scoreIs;
    }

}
