using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMode : MonoBehaviour 
{
	public static GameMode main;
	public bool isPagesMode;
	public int pagesLevelIndex = 1;

	void Awake()
	{
		// The first instance wins. Later ones still run Start but are not registered as main.
		if(main == null)
		{
			main = this;
		}
	}

	void Start () 
	{
		if(isPagesMode)
		{
			ConfigureMode();
		}
	}

	void ConfigureMode()
	{
		// vitals
		UiController.ui.uiVitals.uiFortuneAmount.gameObject.SetActive(false);
		UiController.ui.uiVitals.uiPagesMode.SetActive(true);
		UiController.ui.uiButtonSecurityTabletButton.SetActive(true);
		UiController.ui.uiSecurityTablet.uiCurrentCameraName.gameObject.SetActive(false);

		// turn off scrapbook button
		UiController.ui.uiScrapbookButton.SetActive(false);

		// player vitals
		PlayerController.main.playerVitalsComponent.ActivatePagesMode();
	}

	/// <summary>
	/// The given score becomes the current score for this mode. Scene 20 loads about 8 s after this call.
	/// </summary>
	public void EndPagesGame(int score)
	{
		AudioController.main.StingMusicOff();

		// store score and game type into scorecontroller
		ScoreController.main.currentScore = score;
		ScoreController.main.currentGameModeIndex = pagesLevelIndex;

		// achivement
		GooglePlayController.main.UnlockAchivement("YOUR_ACHIEVEMENT_ID_PAGES_MODE");

		StartCoroutine(EndPagesGameTimed());
	}

	IEnumerator EndPagesGameTimed()
	{
		// 6 s hold, then the audio and screen fades, then 2 s more before the load.
		yield return new WaitForSeconds(6f);

		LevelController.main.ExitAudioFade();

		// fade in
		UiController.ui.transitions.FadeIn();

		yield return new WaitForSeconds(2f);

		// The run's rig goes, as the ending's does, so it isn't kept into the report and the menu.
		Destroy(PlayerController.main.transform.parent.gameObject);
		SceneManager.LoadScene(20);
	}
}
