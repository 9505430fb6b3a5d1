// The host's stand-in for the scene files: for a build index, it makes the objects that scene would hold. Art is a blank placeholder.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Make(int index)
	{
		switch (index)
		{
			case 0: MainMenuScene(); break;
			case 20: ReportScene(); break;
			case 16: break;
			case 17: DelayedLoadScene(false); break;
			case 24: DelayedLoadScene(true); break;
			default: GameplayScene(index); break;
		}
	}

	// ---- Menu and report scenes (0, 20, 16, 17, 24) ----

	static void MainMenuScene()
	{
		Make<GameSettings>("GameSettings");
		Make<ScoreController>("ScoreController");
		GooglePlayController googlePlay = Make<GooglePlayController>("GooglePlayController");
		Make<SaveState>("SaveState");
		Make<SaveStateLight>("SaveStateLight");

		Transform canvas = UiObj("Canvas", null).transform;
		MainMenu menu = MenuObject(canvas);
		googlePlay.handleMainMenu = menu;
		Transform menuPanels = menu.transform;

		GameObject main = UiObj("MainPanel", menuPanels, false);
		menu.mainMenu = main;
		ButtonWithLabel("StartButton", main.transform, "PLAY");
		ButtonWithLabel("PagesButton", main.transform, "PAGES MODE");
		ButtonWithLabel("SettingsButton", main.transform, "SETTINGS");
		ButtonWithLabel("FullVersionButton", main.transform, "FULL VERSION");
		menu.googlePlayLogin = ButtonWithLabel("LoginButton", main.transform, "SIGN IN TO GOOGLE PLAY", false).gameObject;
		menu.googlePlaySpecial = new[]
		{
			ButtonWithLabel("AchievementsButton", main.transform, "ACHIEVEMENTS", false).gameObject,
			ButtonWithLabel("LeaderboardsButton", main.transform, "LEADERBOARDS", false).gameObject
		};

		menu.backgroundObject = Picture("MenuBackground", canvas).gameObject;
		menu.toggleButtonNormal = Color.white;
		menu.toggleButtonSelected = new Color(1, 0, 0);
		GameObject pages = UiObj("PagesMenu", menuPanels, false);
		menu.pagesMenu = pages;
		menu.pagesLevels = new MainMenu.PagesLevelInfo[4];
		int[] pagesScenes = { 19, 21, 22, 23 };
		for (int i = 0; i < 4; i++)
		{
			Button b = ButtonWithLabel("PagesLevel" + (i + 1), pages.transform, "LEVEL " + (i + 1));
			b.colors = new ColorBlock { normalColor = Color.white };
			menu.pagesLevels[i] = new MainMenu.PagesLevelInfo
			{
				mapName = "Level " + (i + 1),
				buildIndex = pagesScenes[i],
				buttonDisplay = b,
				backgroundDisplay = Picture("PagesBackground" + (i + 1), canvas, false).gameObject
			};
		}
		Label("BestTimeTitle", pages.transform, "BEST TIME");
		menu.pagesBestTime = Label("PagesBestTime", pages.transform);
		ButtonWithLabel("PagesBackButton", pages.transform, "BACK");
		menu.pagesPlayButton = ButtonWithLabel("PagesPlayButton", menuPanels, "PLAY", false).gameObject;

		GameObject fullVersion = UiObj("FullVersionMenu", menuPanels, false);
		menu.fullVersionMenu = fullVersion;
		Label("FullVersionText", fullVersion.transform, "GET THE FULL VERSION");
		ButtonWithLabel("StoreButton", fullVersion.transform, "STORE");
		ButtonWithLabel("FullVersionBackButton", fullVersion.transform, "BACK");

		menu.settings = SettingsPanel(menuPanels);
		menu.settingsMenu = menu.settings.gameObject;

		GameObject deleteSave = UiObj("DeleteSaveMenu", menuPanels, false);
		menu.deleteSaveMenu = deleteSave;
		Label("DeleteSaveText", deleteSave.transform, "DELETE YOUR SAVE?");
		ButtonWithLabel("DeleteSaveYesButton", deleteSave.transform, "YES");
		ButtonWithLabel("DeleteSaveNoButton", deleteSave.transform, "NO");

		GameObject login = UiObj("GooglePlayLoginPanel", canvas);
		menu.googlePlayLoginPanel = login;
		menu.googlePlayLoginStatus = Label("LoginStatus", login.transform, "[CONNECTING]");

		menu.transitionImage = TransitionImage(canvas);
		menu.loadingGraphic = Label("Loading", canvas, "LOADING...", false).gameObject;
	}

	static void ReportScene()
	{
		Make<SaveStateLight>("SaveStateLight");
		Transform canvas = UiObj("Canvas", null).transform;
		MainMenu menu = MenuObject(canvas);

		GameObject report = UiObj("ReportMenu", canvas);
		ReportMenu r = report.AddComponent<ReportMenu>();
		menu.reportMenu = report;
		r.lootText = Label("LootText", report.transform, "YOUR LOOT").gameObject;
		r.cashText = Label("Cash", report.transform);
		r.topScoreText = Label("TopScoreText", report.transform, "YOUR BEST LOOT").gameObject;
		r.topScore = Label("TopScore", report.transform);
		r.buttonLeaderboards = ButtonWithLabel("LeaderboardButton", report.transform, "LEADERBOARDS", false).gameObject;
		r.buttonExit = ButtonWithLabel("ExitButton", report.transform, "MAIN MENU", false).gameObject;
		r.postButtons = new[] { r.buttonLeaderboards, r.buttonExit };
		r.goldSource = report.AddComponent<AudioSource>();
		r.goldClips = new[] { Clip("coin1", 0.3f), Clip("coin2", 0.3f), Clip("coin3", 0.3f) };
		r.timeClips = new[] { Clip("tick1", 0.1f), Clip("tick2", 0.1f) };
		r.goldEnd = Clip("coin_end", 1.2f);
		r.timeEnd = Clip("time_end", 1.2f);
		r.leaderboardIds = new[] { "YOUR_LEADERBOARD_ID_LOOT", "YOUR_LEADERBOARD_ID_PAGES01", "YOUR_LEADERBOARD_ID_PAGES02",
			"YOUR_LEADERBOARD_ID_PAGES03", "YOUR_LEADERBOARD_ID_PAGES04", "YOUR_LEADERBOARD_ID_PAGES05" };

		menu.transitionImage = TransitionImage(canvas);
	}

	static void DelayedLoadScene(bool loadLastLevel)
	{
		DelayedLoadLevel d = Make<DelayedLoadLevel>("DelayedLoadLevel");
		d.level = 0;
		d.loadLastLevel = loadLastLevel;
	}

	/// <summary>The object holding MainMenu, its music and click, the CRT camera and the wailer it flashes; the panels go under it.</summary>
	static MainMenu MenuObject(Transform canvas)
	{
		GameObject cam = Obj("MenuCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		CRTEffect crt = cam.AddComponent<CRTEffect>();
		crt.material = Mat("CRT");

		GameObject go = UiObj("MainMenu", canvas);
		MainMenu menu = go.AddComponent<MainMenu>();
		menu.crt = crt;
		menu.wailerObject = Obj("Wailer", null, false);
		menu.clickSound = Clip("click", 0.2f);
		menu.mainSource = go.AddComponent<AudioSource>();
		menu.mainSource.clip = Clip("menu_music", 60f);
		menu.mainSource.loop = true;
		menu.mainSource.Play();
		return menu;
	}

	/// <summary>The menu's settings panel: UiSettings on the panel, its sliders calling it as they move.</summary>
	static UiSettings SettingsPanel(Transform parent)
	{
		GameObject panel = UiObj("SettingsMenu", parent, false);
		UiSettings s = panel.AddComponent<UiSettings>();
		s.uiSettingsPanel = panel;
		s.sliderGraphics = SettingSlider("GraphicsSlider", panel.transform, 0, 3, 2, s.UpdateValue_Graphics);
		s.sliderVolume = SettingSlider("VolumeSlider", panel.transform, 0, 1, 1, s.UpdateValue_Volume);
		s.sliderBrightness = SettingSlider("BrightnessSlider", panel.transform, 0.5f, 1.5f, 1, s.UpdateValue_Brightness);
		s.sliderSensitivity = SettingSlider("SensitivitySlider", panel.transform, 0.1f, 2, 0.8f, s.UpdateValue_Sensitivity);
		s.sliderValueGraphics = Label("GraphicsValue", panel.transform, "High");
		s.sliderValueVolume = Label("VolumeValue", panel.transform);
		s.sliderValueBrightness = Label("BrightnessValue", panel.transform, "1");
		s.sliderValueSensitivity = Label("SensitivityValue", panel.transform, "0.80");
		s.buttonFps = Label("FpsButtonText", ButtonWithLabel("FpsButton", panel.transform, null).transform);
		ButtonWithLabel("DeleteSaveButton", panel.transform, "DELETE SAVE");
		ButtonWithLabel("SettingsBackButton", panel.transform, "BACK");
		return s;
	}

	static Slider SettingSlider(string name, Transform parent, float min, float max, float value, UnityEngine.Events.UnityAction<float> onChange)
	{
		Slider slider = UiObj(name, parent).AddComponent<Slider>();
		slider.minValue = min;
		slider.maxValue = max;
		slider.value = value;
		slider.onValueChanged.AddListener(onChange);
		return slider;
	}

	static Button ButtonWithLabel(string name, Transform parent, string text, bool active = true)
	{
		Button b = MakeButton(name, parent, active);
		if (text != null)
			Label(name + "Text", b.transform, text);
		return b;
	}

	static Image TransitionImage(Transform canvas)
	{
		Image image = Picture("Transition", canvas);
		image.color = new Color(0, 0, 0, 0);
		return image;
	}

	// ---- Gameplay scenes: the player rig and the level ----

	static void GameplayScene(int index)
	{
	}

	// ---- The world's objects in the level: items, doors, drawers, quests, letters ----

	// ---- Closet, tablet, triggers, radio, pages mode and cutscenes ----

	// ---- Helpers shared by every scene ----

	public static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent);
		if (tag != null)
			go.tag = tag;
		go.SetActive(active);
		return go;
	}

	public static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>A UI object: its RectTransform gives its screen rectangle, centred at (x, y) from the lower left.</summary>
	public static GameObject UiObj(string name, Transform parent, bool active = true, float x = 0, float y = 0, float width = 0, float height = 0)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null)
			go.transform.SetParent(parent);
		RectTransform rect = (RectTransform)go.transform;
		rect.anchoredPosition = new Vector2(x, y);
		rect.sizeDelta = new Vector2(width, height);
		go.SetActive(active);
		return go;
	}

	public static Text Label(string name, Transform parent, string text = "", bool active = true)
	{
		Text t = UiObj(name, parent, active).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Picture(string name, Transform parent, bool active = true, float x = 0, float y = 0, float width = 0, float height = 0)
	{
		return UiObj(name, parent, active, x, y, width, height).AddComponent<Image>();
	}

	public static Button MakeButton(string name, Transform parent, bool active = true, float x = 0, float y = 0, float width = 0, float height = 0)
	{
		GameObject go = UiObj(name, parent, active, x, y, width, height);
		Button b = go.AddComponent<Button>();
		b.image = go.AddComponent<Image>();
		return b;
	}

	public static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }
	public static Sprite Art(string name) { return new Sprite { name = name }; }
	public static Material Mat(string name) { return new Material { name = name }; }
}
