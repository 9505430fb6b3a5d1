/*
 * Tests the main menu (scene 0) and the end-of-run report (scene 20), driving each through
 * Host.Press on "MainMenu" and "SettingsMenu". WriteFile seeds save files before Start, so the
 * game reads them at launch. loaded collects the build index of every scene loaded after StartMenu
 * subscribes, which lets tests check which scene a button leads to. Timings rely on the menu's own
 * schedule: sign-in at 1 s, the main panel 2.5 s later, and fades of about 2.5 s before a load.
 */
using System.Collections.Generic;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu (scene 0) and the end-of-run report (scene 20).</summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// This list is only filled once StartMenu has subscribed. Tests that call Start directly
	/// record nothing here.
	/// </summary>
	readonly List<int> loaded = new List<int>();

	/// <summary>The menu as the player first gets it: sign-in tried after 1 s, the main panel 2.5 s later.</summary>
	void StartMenu()
	{
		Start();
		SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.buildIndex);
		// Four seconds covers the sign-in at 1 s and the main panel 2.5 s later, which is 3.5 s in
		// all.
		Host.Wait(4);
	}

	static bool Shown(string name) { return Host.Find(name) != null; }
	static string TextOf(string name) { return Host.Find(name).GetComponent<Text>().text; }
	static MainMenu Menu { get { return Host.Find("MainMenu").GetComponent<MainMenu>(); } }
	/// <summary>
	/// The folder is created here because files are written before Host.Start has run.
	/// </summary>
	void WriteFile(string name, object data)
	{
		Directory.CreateDirectory(dataFolder);
		File.WriteAllText(Path.Combine(dataFolder, name), JsonUtility.ToJson(data));
	}

	[Fact]
	public void StartGameFadesShowsLoadingAndContinuesTheSave()
	{
		// With a save at currentLevel 1, Start Game continues into scene 10. Without a save it
		// loads scene 13 (see the delete test).
		WriteFile("gamesave.dat", new SaveState.GameData { currentLevel = 1 });
		StartMenu();
		MainMenu menu = Menu;
		Host.Press("MainMenu", "StartGame");
		Assert.False(Shown("MainPanel"));
		// After 2.4 s the transition image is fully opaque, but no scene has loaded yet.
		Host.Wait(2.4f);
		Assert.Equal(1f, menu.transitionImage.color.a);
		Assert.Empty(loaded);
		// Steps one frame at a time until the loading graphic appears. The assertion after the
		// loop shows that no load comes before it, and 0.1 s later scene 10 has loaded.
		while (loaded.Count == 0 && !menu.loadingGraphic.activeSelf)
			Host.Wait(1f / 60);
		Assert.Empty(loaded);
		Host.Wait(0.1f);
		Assert.Equal(10, loaded[0]);
	}

	[Fact]
	public void MenuFlickersTheCrtOrFlashesTheWailerButNotInThePagesMenu()
	{
		Random.InitState(7);
		Start();
		MainMenu menu = Menu;
		float first = 0;
		bool flickered = false, flashed = false;
		// 3600 frames of 1/60 s, which is one minute of menu time.
		for (int frame = 1; frame <= 60 * 60; frame++)
		{
			Host.Wait(1f / 60);
			// first records the time of the first flicker or flash. It must come no earlier than 4
			// s, and both kinds must occur during the minute.
			if ((menu.crt.flickerAmount > 0 || menu.wailerObject.activeSelf) && first == 0)
				first = frame / 60f;
			flickered |= menu.crt.flickerAmount > 0;
			flashed |= menu.wailerObject.activeSelf;
			// Every frame, the CRT material's _HorrorBlend matches flickerAmount.
			Assert.Equal(menu.crt.flickerAmount, menu.crt.material.GetFloat("_HorrorBlend"));
		}
		Assert.True(first >= 4 && flickered && flashed);

		Host.Press("MainMenu", "GotoSettings");
		Host.Press("SettingsMenu", "UpdateValue_Brightness", "1.25");
		Host.Wait(0.1f);
		// The brightness setting goes straight into the material's _Gamma.
		Assert.Equal(1.25f, menu.crt.material.GetFloat("_Gamma"));

		Host.Press("MainMenu", "GotoPages");
		Host.Wait(0.2f);
		// For 30 s in the pages menu there is neither a flicker nor a flash.
		for (int frame = 0; frame < 30 * 60; frame++)
		{
			Host.Wait(1f / 60);
			Assert.False(menu.crt.flickerAmount > 0 || menu.wailerObject.activeSelf);
		}
	}

	[Fact]
	public void MenuButtonsShowAndHideTheirPanelsWithAClick()
	{
		StartMenu();
		AudioSource source = Menu.mainSource;
		Host.Press("MainMenu", "GotoSettings");
		Assert.True(Shown("SettingsMenu") && !Shown("MainPanel"));
		Host.Press("MainMenu", "GotoDeleteSaveMenu");
		Assert.True(Shown("DeleteSaveMenu") && !Shown("SettingsMenu"));
		Host.Press("MainMenu", "GotoMain");
		Assert.True(Shown("MainPanel") && !Shown("DeleteSaveMenu"));
		Host.Press("MainMenu", "GotoFullVersion");
		Assert.True(Shown("FullVersionMenu") && !Shown("MainPanel"));
		Host.Press("MainMenu", "GotoStorePage");
		// The store page only writes a log line.
		Assert.Contains("not here yet", Debug.lines);
		Host.Press("MainMenu", "GotoMain");
		Assert.True(Shown("MainPanel") && !Shown("FullVersionMenu"));
		// Each of the six presses, the store page included, plays one click.
		Assert.Equal(6, source.played.FindAll(c => c.name == "click").Count);
	}

	[Fact]
	public void PagesMenuShowsEachLevelsBestTimeAndPlaysIt()
	{
		// A best time of 125 s for the second pages level. It shows as 02:05, because 125 = 2 × 60
		// + 5.
		WriteFile("gamesave_ext.dat", new SaveStateLight.GameDataLight { topScore_pages02 = 125 });
		StartMenu();
		MainMenu menu = Menu;
		Host.Press("MainMenu", "GotoPages");
		Assert.True(Shown("PagesMenu") && Shown("PagesPlayButton") && Shown("PagesBackground1") && !Shown("MenuBackground"));
		// The first level has no saved time, so it shows NOT SET.
		Assert.Equal("NOT SET", TextOf("PagesBestTime"));
		// The selected level button takes toggleButtonSelected, and the others go back to
		// toggleButtonNormal.
		Assert.Equal(menu.toggleButtonSelected, menu.pagesLevels[0].buttonDisplay.colors.normalColor);

		Host.Press("MainMenu", "GotoPagesLevel", "1");
		Assert.Equal("02:05", TextOf("PagesBestTime"));
		Assert.True(Shown("PagesBackground2") && !Shown("PagesBackground1"));
		Assert.Equal(menu.toggleButtonNormal, menu.pagesLevels[0].buttonDisplay.colors.normalColor);
		Assert.Equal(menu.toggleButtonSelected, menu.pagesLevels[1].buttonDisplay.colors.normalColor);

		Host.Press("MainMenu", "PlayPages");
		Assert.False(Shown("PagesMenu"));
		Host.Wait(2.7f);
		Assert.Equal(21, loaded[0]);
	}

	[Fact]
	public void SettingsChangeTheirLabelsApplyAndLastToTheNextRun()
	{
		StartMenu();
		GameSettings settings = GameSettings.main;
		// Defaults on a first run: graphics 2, volume 1, brightness 1, sensitivity 0.8, no 30 fps
		// cap, and a 60 fps target.
		Assert.Equal((2, 1f, 1f, 0.8f, false, 60), (settings.settingGraphics, settings.settingVolume, settings.settingBrightness, settings.settingSensitivity, settings.settingFpsCap30, Application.targetFrameRate));

		Host.Press("MainMenu", "GotoSettings");
		// Labels are read after one frame of the open panel.
		Host.Wait(1f / 60);
		Assert.Equal("FPS Cap: 60", TextOf("FpsButtonText"));
		Host.Press("SettingsMenu", "UpdateValue_Graphics", "3");
		Host.Press("SettingsMenu", "UpdateValue_Sensitivity", "1.5");
		Host.Press("SettingsMenu", "UpdateValue_Volume", "0.5");
		Assert.Equal("ULTRA", TextOf("GraphicsValue"));
		Assert.Equal("1.50", TextOf("SensitivityValue"));
		Host.Press("SettingsMenu", "UpdateValue_ToggleFps");
		Assert.Equal("FPS Cap: 30", TextOf("FpsButtonText"));
		Assert.Equal(30, Application.targetFrameRate);
		Host.Press("MainMenu", "GotoMain");
		// Quality level and listener volume are checked after returning to the main panel.
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal(0.5f, AudioListener.volume);

		// Volume is reset to 1 so that the 0.5 seen after the restart must come from the saved
		// settings.
		AudioListener.volume = 1;
		// Restarts the game with the same data folder, so only what was written to disk carries
		// over.
		StartMenu();
		settings = GameSettings.main;
		Assert.Equal((3, 0.5f, 1.5f, true, 30), (settings.settingGraphics, settings.settingVolume, settings.settingSensitivity, settings.settingFpsCap30, Application.targetFrameRate));
		Assert.Equal(0.5f, AudioListener.volume);
		Host.Press("MainMenu", "GotoSettings");
		Host.Wait(1f / 60);
		Assert.Equal("ULTRA", TextOf("GraphicsValue"));
		Assert.Equal("1.50", TextOf("SensitivityValue"));
		Assert.Equal("FPS Cap: 30", TextOf("FpsButtonText"));
	}

	[Fact]
	public void TheSettingsPanelsVolumeSliderShowsTheSavedVolume()
	{
		StartMenu();
		Host.Press("MainMenu", "GotoSettings");
		Host.Press("SettingsMenu", "UpdateValue_Volume", "0.35");
		Host.Press("MainMenu", "GotoMain");
		StartMenu();
		Host.Press("MainMenu", "GotoSettings");
		// The slider is set from the saved volume. Its setter clamps to the 0 to 1 range.
		Assert.Equal(0.35f, Host.Find("VolumeSlider").GetComponent<Slider>().value);
	}

	[Fact]
	public void DeletingTheSaveReturnsToTheMainPanelAndStartsANewGame()
	{
		WriteFile("gamesave.dat", new SaveState.GameData { currentLevel = 1 });
		StartMenu();
		Host.Press("MainMenu", "GotoSettings");
		Host.Press("MainMenu", "GotoDeleteSaveMenu");
		Host.Press("MainMenu", "ClearSaveData");
		// Deleting the save removes gamesave.dat, so Start Game now begins a new game in scene 13.
		Assert.False(File.Exists(Path.Combine(dataFolder, "gamesave.dat")));
		Assert.True(Shown("MainPanel") && !Shown("DeleteSaveMenu"));
		Host.Press("MainMenu", "StartGame");
		Host.Wait(2.7f);
		Assert.Equal(13, loaded[0]);
	}

	[Fact]
	public void GooglePlaySignsInAfterASecondAndTheMenuShowsTheOutcome()
	{
		Start();
		Host.Wait(0.5f);
		// Sign-in fails by default (GameTest sets this). The menu shows CONNECTING, then FAILED by
		// 1.5 s, then the main panel with only the login button.
		Assert.Equal("[CONNECTING]", TextOf("LoginStatus"));
		Assert.False(Shown("MainPanel"));
		Host.Wait(1);
		Assert.Equal("[FAILED TO LOG IN]", TextOf("LoginStatus"));
		Host.Wait(2.5f);
		Assert.True(Shown("MainPanel") && Shown("LoginButton") && !Shown("AchievementsButton") && !Shown("GooglePlayLoginPanel"));

		// With sign-in now succeeding, the status changes at once, and the buttons swap about 2.5
		// s later.
		PlayGamesPlatform.signInSucceeds = true;
		Host.Press("MainMenu", "SignInToGooglePlay");
		Assert.Equal("[LOGGED INTO GOOGLE PLAY]", TextOf("LoginStatus"));
		Host.Wait(2.6f);
		Assert.True(Shown("AchievementsButton") && Shown("LeaderboardsButton") && !Shown("LoginButton"));
		Assert.True(GooglePlayController.main.signedIn);

		Host.Press("MainMenu", "LoadAchievements");
		Host.Press("MainMenu", "LoadLeaderboard");
		GooglePlayController.main.UnlockAchivement("A");
		GooglePlayController.main.IncrementAchivement("B", 2);
		PlayGamesPlatform play = PlayGamesPlatform.Instance;
		Assert.Equal((1, 1), (play.achievementsUIShown, play.leaderboardUIShown));
		// Unlocking reports progress 100. Incrementing records its step of 2.
		Assert.Equal(new KeyValuePair<string, double>("A", 100), Assert.Single(play.progressReports));
		Assert.Equal(new KeyValuePair<string, int>("B", 2), Assert.Single(play.increments));
	}

	[Fact]
	public void ASecondMenuFindsTheKeptControllerAndShowsTheMainPanelAtOnce()
	{
		StartMenu();
		GooglePlayController kept = GooglePlayController.main;
		// Reloading the menu while the controller is kept shows the main panel on the first frame,
		// with no login panel.
		Engine.LoadScene(0);
		Host.Wait(1f / 60);
		Assert.True(Shown("MainPanel") && !Shown("GooglePlayLoginPanel"));
		Host.Wait(0.1f);
		// After 0.1 s the extra GooglePlayController and GameSettings are gone, and the kept
		// controller is the one left.
		Assert.Same(kept, Assert.Single(Object.FindObjectsOfType<GooglePlayController>()));
		Assert.Single(Object.FindObjectsOfType<GameSettings>());
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>A run ending with that score in that mode, as GameMode or CutsceneTransition hands it over; returns the best shown.</summary>
	string Report(int score, int mode)
	{
		ScoreController.main.currentScore = score;
		ScoreController.main.currentGameModeIndex = mode;
		Engine.LoadScene(20);
		// Seven seconds lets the loot count-up finish. It is still running at 2.1 s and done by
		// 7.1 s.
		Host.Wait(7);
		return TextOf("TopScore");
	}

	[Fact]
	public void ReportCountsTheLootUpKeepsTheBestAndReturnsToTheMenu()
	{
		StartMenu();
		ScoreController.main.currentScore = 250;
		Engine.LoadScene(20);
		Host.Wait(2.1f);
		Assert.Equal("YOUR LOOT", TextOf("LootText"));
		string counting = TextOf("Cash");
		// Mid-count the cash text already starts with "$" but has not yet reached $250.
		Assert.True(counting.StartsWith("$") && counting != "$250");
		Host.Wait(5);
		Assert.Equal("$250", TextOf("Cash"));
		Assert.Equal("$250", TextOf("TopScore"));
		Assert.Contains(Host.Find("ReportMenu").GetComponent<AudioSource>().played, c => c.name == "coin_end");
		// Without sign-in the leaderboard button stays hidden, yet the score is still reported
		// once.
		Assert.True(Shown("ExitButton") && !Shown("LeaderboardButton"));
		Assert.Equal(new KeyValuePair<string, long>("YOUR_LEADERBOARD_ID_LOOT", 250), Assert.Single(PlayGamesPlatform.Instance.scoreReports));
		// The report resets the run's score to 0 and writes the best to gamesave_ext.dat.
		Assert.Equal(0, ScoreController.main.currentScore);
		Assert.Contains("\"topScore_base\":250", File.ReadAllText(Path.Combine(dataFolder, "gamesave_ext.dat")));

		Host.Press("MainMenu", "GotoMainMenuFromReport");
		Assert.False(Shown("ReportMenu"));
		// The exit fades for about 2.5 s and then loads scene 0.
		Host.Wait(2.6f);
		Assert.Equal(0, loaded[loaded.Count - 1]);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BestLootIsTheHighestAndBestPageTimeTheLowestSet()
	{
		Start();
		// Set after Start but before the sign-in attempt at 1 s, so this run signs in.
		PlayGamesPlatform.signInSucceeds = true;
		Host.Wait(4);
		// In mode 0 the best is the highest: after 300, a later 200 leaves $300.
		Assert.Equal("$300", Report(300, 0));
		Assert.Equal("$300", Report(200, 0));

		// In mode 2 the best is the lowest time, shown as mm:ss. 125 gives 02:05, 200 leaves it,
		// and 90 gives 01:30.
		Assert.Equal("02:05", Report(125, 2));
		Assert.Equal("CURRENT TIME", TextOf("LootText"));
		Assert.Equal("02:05", Report(200, 2));
		Assert.Equal("01:30", Report(90, 2));
		// Page times go to the leaderboard in milliseconds: 90 s is reported as 90000.
		Assert.Equal(new KeyValuePair<string, long>("YOUR_LEADERBOARD_ID_PAGES02", 90000), PlayGamesPlatform.Instance.scoreReports[^1]);
		Assert.True(Shown("LeaderboardButton"));

		Engine.LoadScene(0);
		Host.Wait(0.1f);
		Host.Press("MainMenu", "GotoPages");
		Host.Press("MainMenu", "GotoPagesLevel", "1");
		// The pages menu reads the new best time from the save.
		Assert.Equal("01:30", TextOf("PagesBestTime"));
	}
}
