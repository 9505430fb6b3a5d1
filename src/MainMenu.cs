/*
 * Drives the title screen: it switches between the main, pages, settings, delete-save,
 * full-version and report panels, plays a click on most actions, and runs ambient scare effects
 * while idle. Starting the campaign or a pages level fades the screen to black and lowers the menu
 * audio. It then loads a scene chosen by save state or by the selected level. The pages panel
 * keeps one selected level, highlights its button and background, and shows its best time from the
 * light save data. Google Play sign-in hides the menu behind a status panel until a result
 * arrives, then reveals the matching buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class MainMenu : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject pagesMenu;
    public GameObject fullVersionMenu;
    public GameObject settingsMenu;
    public GameObject deleteSaveMenu;
    public GameObject reportMenu;
    public GameObject pagesPlayButton;
    public Text pagesBestTime;
    public Image transitionImage;
    public GameObject wailerObject;
    public CRTEffect crt;
    public AudioClip clickSound;
    public AudioSource mainSource;
    public Color toggleButtonNormal;
    public Color toggleButtonSelected;
    public GameObject loadingGraphic;

    /// <summary>
    /// True while the pages panel is open. It pauses the ambient scares and tells GotoMain and
    /// GotoFullVersion to clear the level selection and restore the background.
    /// </summary>
    bool inPagesMenu;

    public UiSettings settings;
    /// <summary>
    /// Set when the settings panel opens, so GotoMain knows to save settings on the way out.
    /// </summary>
    bool settingsUp;

    [System.Serializable]
    public class PagesLevelInfo
    {
        public string mapName;
        public GameObject backgroundDisplay;
        public int buildIndex;
        public Button buttonDisplay;
    }

    public PagesLevelInfo[] pagesLevels;
    public GameObject backgroundObject;
    /// <summary>
    /// 1-based level number, set through PagesSetLevel and read by PlayPagesTimed.
    /// </summary>
    public int currentPagesLevel;

    //Google Play
    public GameObject googlePlayLoginPanel;
    public Text googlePlayLoginStatus;
    public GameObject googlePlayLogin;
    public GameObject[] googlePlaySpecial;

    void Start()
    {
        StartCoroutine(MainMenuAnimations());
    }

    public void AlreadyLoggedIn()
    {
        googlePlayLoginPanel.SetActive(false);
        mainMenu.SetActive(true);
    }

    /// <summary>
    /// Every 4 to 8 seconds, unless the pages panel is open, plays one scare. Random.Range(0, 100)
    /// yields 0 to 99, so values 61 to 99 (39 in 100) flash the wailer for a few hundredths of a
    /// second. The rest flicker the CRT with a new random strength each frame for 0.25 to 0.8
    /// seconds, then switch it off.
    /// </summary>
    IEnumerator MainMenuAnimations()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(4f, 8f));

            if (inPagesMenu == false)
            {
                if (Random.Range(0, 100) > 60)
                {
                    wailerObject.SetActive(true);
                    yield return new WaitForSeconds(Random.Range(0.02f, 0.08f));
                    wailerObject.SetActive(false);
                }
                else
                {
                    crt.flickerAmount = 1f;
                    float t = Random.Range(0.25f, 0.8f);
                    while (t > 0f)
                    {
                        t -= Time.deltaTime;
                        crt.flickerAmount = Random.Range(0.1f, 1f);
                        yield return null;
                    }
                    crt.flickerAmount = 0f;
                }
            }
        }
    }

    public void StartGame()
    {
        mainSource.PlayOneShot(clickSound);
        StartCoroutine(StartTheGame());
        mainMenu.SetActive(false);
    }

    /// <summary>
    /// Alpha is clamped at 1, so the screen is fully black after the first second and stays black
    /// for the remaining 1.5. The menu volume drops by deltaTime each frame alongside.
    /// </summary>
    IEnumerator StartTheGame()
    {
        float t = 0f;
        while (t < 2.5f)
        {
            t += Time.deltaTime;
            mainSource.volume -= Time.deltaTime;
            transitionImage.color = new Color(0f, 0f, 0f, Mathf.Clamp(t, 0f, 1f));
            yield return null;
        }
        // Yielding on either side of showing the loading graphic gives it a frame to render before
        // LoadScene is called.
        yield return null;
        loadingGraphic.SetActive(true);
        yield return null;

        // The build index loaded depends only on whether a save exists.
        if (SaveState.main.HasSave() == true)
        {
            SceneManager.LoadScene(10);
        }
        else
        {
            SceneManager.LoadScene(13);
        }
    }

    public void ClearSaveData()
    {
        SaveState.main.ClearSave();

        GotoMain();
    }

    /// <summary>
    /// Works as a back button from any panel: it turns every other panel off, so it works whichever
    /// one is open.
    /// </summary>
    public void GotoMain()
    {
        //Save settings if we were in the settings
        if (settingsUp == true)
        {
            GameSettings.main.SaveSettings();
            settingsUp = false;
        }
        if (inPagesMenu == true)
        {
            ClearAllPagesSelection();
            backgroundObject.SetActive(true);
            inPagesMenu = false;
        }
        mainSource.PlayOneShot(clickSound);
        deleteSaveMenu.SetActive(false);
        settingsMenu.SetActive(false);
        pagesMenu.SetActive(false);
        pagesPlayButton.SetActive(false);
        fullVersionMenu.SetActive(false);
        mainMenu.SetActive(true);
    }

    public void GotoDeleteSaveMenu()
    {
        mainSource.PlayOneShot(clickSound);
        deleteSaveMenu.SetActive(true);
        settingsMenu.SetActive(false);
    }

    /// <summary>
    /// GotoPagesLevel(0) selects the first level and sets its best time before the panel appears,
    /// and it plays the click for this action.
    /// </summary>
    public void GotoPages()
    {
        pagesPlayButton.SetActive(true);

        GotoPagesLevel(0);
        StartCoroutine(FlashGlitch());
        inPagesMenu = true;
        mainMenu.SetActive(false);
        pagesMenu.SetActive(true);
        backgroundObject.SetActive(false);
    }

    public void GotoSettings()
    {
        settingsUp = true;
        settings.LoadValues();
        mainSource.PlayOneShot(clickSound);
        mainMenu.SetActive(false);
        settingsMenu.SetActive(true);
    }

    public void GotoFullVersion()
    {
        if (inPagesMenu == true)
        {
            ClearAllPagesSelection();
            backgroundObject.SetActive(true);
            inPagesMenu = false;
        }
        mainSource.PlayOneShot(clickSound);
        mainMenu.SetActive(false);
        pagesMenu.SetActive(false);
        pagesPlayButton.SetActive(false);
        fullVersionMenu.SetActive(true);
    }

    public void GotoStorePage()
    {
        mainSource.PlayOneShot(clickSound);
        Debug.Log("not here yet");
    }

    /// <summary>
    /// Takes a 0-based index into pagesLevels but passes index + 1 to PagesSetLevel, whose level
    /// numbers start at 1.
    /// </summary>
    public void GotoPagesLevel(int index)
    {
        mainSource.PlayOneShot(clickSound);
        ClearAllPagesSelection();
        pagesLevels[index].backgroundDisplay.SetActive(true);
        ColorBlock c = pagesLevels[index].buttonDisplay.colors;
        c.normalColor = toggleButtonSelected;
        pagesLevels[index].buttonDisplay.colors = c;
        PagesSetLevel(index + 1);

    }

    /// <summary>
    /// Restores every level button's normal colour and hides every level background, with a short
    /// CRT flash.
    /// </summary>
    void ClearAllPagesSelection()
    {
        StartCoroutine(FlashGlitch());
        foreach (PagesLevelInfo level in pagesLevels)
        {
            ColorBlock c = level.buttonDisplay.colors;
            c.normalColor = toggleButtonNormal;
            level.buttonDisplay.colors = c;
            level.backgroundDisplay.SetActive(false);
        }
    }

    /// <summary>
    /// Full flicker for 0.1 seconds, then off.
    /// </summary>
    IEnumerator FlashGlitch()
    {
        crt.flickerAmount = 1f;
        yield return new WaitForSeconds(0.1f);

        crt.flickerAmount = 0f;
    }

    public void GotoMainMenuFromReport()
    {
        mainSource.PlayOneShot(clickSound);
        reportMenu.SetActive(false);
        StartCoroutine(ExitReport());
    }

    public void LoadLeaderboard()
    {
        GooglePlayController.main.ShowLeaderboardsUI();
    }

    public void LoadAchievements()
    {
        GooglePlayController.main.ShowAchivementsUI();
    }

    /// <summary>
    /// Same fade as StartTheGame, then loads build index 0 without showing the loading graphic.
    /// </summary>
    IEnumerator ExitReport()
    {
        float t = 0f;
        while (t < 2.5f)
        {
            t += Time.deltaTime;
            mainSource.volume -= Time.deltaTime;
            transitionImage.color = new Color(0f, 0f, 0f, Mathf.Clamp(t, 0f, 1f));
            yield return null;
        }
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Looks up the stored best score for levels 1 to 5, treating 0 as unset. The score is whole
    /// seconds shown as mm:ss. For example, 125 gives minutes 2 and seconds 5 by integer division
    /// and remainder, and each part is padded with a leading zero to read 02:05.
    /// </summary>
    public void PagesSetLevel(int level)
    {
        currentPagesLevel = level;

        int score = 0;
        switch (level)
        {
            case 1:
                score = SaveStateLight.main.coreGameLightData.topScore_pages01;
                break;

            case 2:
                score = SaveStateLight.main.coreGameLightData.topScore_pages02;
                break;

            case 3:
                score = SaveStateLight.main.coreGameLightData.topScore_pages03;
                break;

            case 4:
                score = SaveStateLight.main.coreGameLightData.topScore_pages04;
                break;

            case 5:
                score = SaveStateLight.main.coreGameLightData.topScore_pages05;
                break;
        }
        if (score == 0)
        {
            pagesBestTime.text = "NOT SET";
            return;
        }

        float minutes = Mathf.Floor(score / 60);
        float seconds = Mathf.RoundToInt(score % 60);

        string minutesString = Mathf.RoundToInt(minutes).ToString();
        string secondsString = Mathf.RoundToInt(seconds).ToString();
        if (minutes < 10)
        {
            minutesString = "0" + minutes.ToString();
        }

        if (seconds < 10)
        {
            secondsString = "0" + Mathf.RoundToInt(seconds).ToString();
        }

        pagesBestTime.text = minutesString + ":" + secondsString;

    }

    public void PlayPages()
    {
        mainSource.PlayOneShot(clickSound);
        pagesMenu.SetActive(false);
        pagesPlayButton.SetActive(false);
        StartCoroutine(PlayPagesTimed());
    }

    /// <summary>
    /// Runs the same fade-to-black and loading-frame sequence as StartTheGame, then loads the scene
    /// mapped to currentPagesLevel.
    /// </summary>
    IEnumerator PlayPagesTimed()
    {
        float t = 0f;
        while (t < 2.5f)
        {
            t += Time.deltaTime;
            mainSource.volume -= Time.deltaTime;
            transitionImage.color = new Color(0f, 0f, 0f, Mathf.Clamp(t, 0f, 1f));
            yield return null;
        }
        yield return null;
        loadingGraphic.SetActive(true);
        yield return null;

        switch (currentPagesLevel)
        {
            case 1:
                SceneManager.LoadScene(19);
                break;

            case 2:
                SceneManager.LoadScene(21);
                break;

            case 3:
                SceneManager.LoadScene(22);
                break;

            case 4:
                SceneManager.LoadScene(23);
                break;
        }
    }

    public void LoginSuccess()
    {
        googlePlayLoginStatus.text = "[LOGGED INTO GOOGLE PLAY]";
        StartCoroutine(DelayRevealMenu(false));
    }

    public void LoginFailed()
    {
        googlePlayLoginStatus.text = "[FAILED TO LOG IN]";
        StartCoroutine(DelayRevealMenu(true));
    }

    /// <summary>
    /// Waits 2.5 seconds so the status text can be read, then shows the menu. On failure the login
    /// button returns and the Google Play-only objects stay hidden; on success it is the reverse.
    /// </summary>
    IEnumerator DelayRevealMenu(bool showLoginButton)
    {
        yield return new WaitForSeconds(2.5f);
        googlePlayLoginPanel.SetActive(false);
        mainMenu.SetActive(true);

        foreach (GameObject go in googlePlaySpecial)
        {
            go.SetActive(!showLoginButton);
        }

        googlePlayLogin.SetActive(showLoginButton);
    }

    /// <summary>
    /// Shows the connecting panel and hides the menu until LoginSuccess or LoginFailed runs.
    /// </summary>
    public void SignInToGooglePlay()
    {
        googlePlayLoginStatus.text = "[CONNECTING]";
        googlePlayLoginPanel.SetActive(true);
        mainMenu.SetActive(false);
        GooglePlayController.main.SignIn();
    }
}
