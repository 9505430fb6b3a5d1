// The host's stand-in for the scene files: for a build index, it makes the objects that scene would hold. Art is a blank placeholder.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, in place of scene files. Host.Start hands Make to the
/// engine as its scene content, and Make turns a build index into a builder, with gameplay as the
/// fallback for any index not listed. A gameplay scene is built in a fixed order: the player rig,
/// the managers, the item templates and world, the room, the story objects, then the presentation.
/// The order matters because later builders look up earlier objects with FindObjectsOfType. Every
/// builder wires fields by direct assignment through the small helpers at the end, and UIDs are
/// numbered by hand in groups: 101 to 120 for the shelf, the 200s for the world, the 400s for story
/// objects and 601 on for pages.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Indices 0, 14, 16, 17, 20, 24 and 25 have their own builders. Any other index, such as 99,
	/// falls to GameplayScene and gets a rig, managers, a world and a room whose level name is
	/// empty.
	/// </summary>
	public static void Make(int index)
	{
		switch (index)
		{
			case 0: MainMenuScene(); break;
			case 20: ReportScene(); break;
			// Scene 16 is left with no objects at all: no rig, camera or listener is made for it.
			case 16: break;
			// Scenes 17 and 24 differ only in loadLastLevel; both hold just a DelayedLoadLevel
			// aimed at level 0, the main menu.
			case 17: DelayedLoadScene(false); break;
			case 24: DelayedLoadScene(true); break;
			case 14: EndingScene(); break;
			case 25: IntroCardScene(); break;
			default: GameplayScene(index); break;
		}
	}

	// ---- Menu and report scenes (0, 20, 16, 17, 24) ----

	static void MainMenuScene()
	{
		// Only the menu scene makes GameSettings, ScoreController and GooglePlayController; the
		// report scene makes only SaveStateLight, and gameplay rigs make their own SaveState.
		Make<GameSettings>("GameSettings");
		Make<ScoreController>("ScoreController");
		GooglePlayController googlePlay = Make<GooglePlayController>("GooglePlayController");
		Make<SaveState>("SaveState");
		Make<SaveStateLight>("SaveStateLight");

		// The menu canvas keeps UiObj's zero position and size. MenuObject puts the MainMenu
		// object under it, and every panel goes under that object, so deactivating MainMenu's
		// object hides them all.
		Transform canvas = UiObj("Canvas", null).transform;
		MainMenu menu = MenuObject(canvas);
		// The controller is handed the menu as a reference before its panels exist; the fields it
		// reaches are filled in further down in this same call.
		googlePlay.handleMainMenu = menu;
		Transform menuPanels = menu.transform;

		// Every menu panel, the main one included, is made inactive, so no panel shows until a
		// script turns one on; among the panels only the login panel starts active.
		GameObject main = UiObj("MainPanel", menuPanels, false);
		menu.mainMenu = main;
		// ButtonWithLabel gives each button a child label named after the button with Text
		// appended, e.g. StartButtonText showing PLAY, which Host.Show can list.
		ButtonWithLabel("StartButton", main.transform, "PLAY");
		ButtonWithLabel("PagesButton", main.transform, "PAGES MODE");
		ButtonWithLabel("SettingsButton", main.transform, "SETTINGS");
		ButtonWithLabel("FullVersionButton", main.transform, "FULL VERSION");
		// Sign-in, achievements and leaderboards start hidden; the menu holds the login button on
		// its own and the other two together as an array.
		menu.googlePlayLogin = ButtonWithLabel("LoginButton", main.transform, "SIGN IN TO GOOGLE PLAY", false).gameObject;
		menu.googlePlaySpecial = new[]
		{
			ButtonWithLabel("AchievementsButton", main.transform, "ACHIEVEMENTS", false).gameObject,
			ButtonWithLabel("LeaderboardsButton", main.transform, "LEADERBOARDS", false).gameObject
		};

		menu.backgroundObject = Picture("MenuBackground", canvas).gameObject;
		// Each pages level button below starts with normalColor white, equal to
		// toggleButtonNormal; the selected colour is pure red.
		menu.toggleButtonNormal = Color.white;
		menu.toggleButtonSelected = new Color(1, 0, 0);
		GameObject pages = UiObj("PagesMenu", menuPanels, false);
		menu.pagesMenu = pages;
		menu.pagesLevels = new MainMenu.PagesLevelInfo[4];
		// Build indices of the four pages levels in button order, the same numbers as pagesLevels
		// further down: Level 1 loads 19 and Level 4 loads 23, while 20 in between is the report
		// scene.
		int[] pagesScenes = { 19, 21, 22, 23 };
		for (int i = 0; i < 4; i++)
		{
			// Button i is named PagesLevel(i+1) and labelled LEVEL (i+1), so i = 0 gives
			// PagesLevel1 showing LEVEL 1. Its background picture is made under the canvas, not
			// under the button, and starts hidden.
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
		// PagesBestTime starts with empty text, so Show skips it until a script writes a time into
		// it.
		menu.pagesBestTime = Label("PagesBestTime", pages.transform);
		ButtonWithLabel("PagesBackButton", pages.transform, "BACK");
		// The pages play button hangs under the menu object, not under the pages panel, so hiding
		// PagesMenu does not hide it.
		menu.pagesPlayButton = ButtonWithLabel("PagesPlayButton", menuPanels, "PLAY", false).gameObject;

		GameObject fullVersion = UiObj("FullVersionMenu", menuPanels, false);
		menu.fullVersionMenu = fullVersion;
		Label("FullVersionText", fullVersion.transform, "GET THE FULL VERSION");
		ButtonWithLabel("StoreButton", fullVersion.transform, "STORE");
		ButtonWithLabel("FullVersionBackButton", fullVersion.transform, "BACK");

		// The menu holds the settings panel twice: as its UiSettings component and as that
		// component's GameObject.
		menu.settings = SettingsPanel(menuPanels);
		menu.settingsMenu = menu.settings.gameObject;

		GameObject deleteSave = UiObj("DeleteSaveMenu", menuPanels, false);
		menu.deleteSaveMenu = deleteSave;
		Label("DeleteSaveText", deleteSave.transform, "DELETE YOUR SAVE?");
		ButtonWithLabel("DeleteSaveYesButton", deleteSave.transform, "YES");
		ButtonWithLabel("DeleteSaveNoButton", deleteSave.transform, "NO");

		// The login panel is active from the start and shows [CONNECTING] from the first frame.
		GameObject login = UiObj("GooglePlayLoginPanel", canvas);
		menu.googlePlayLoginPanel = login;
		menu.googlePlayLoginStatus = Label("LoginStatus", login.transform, "[CONNECTING]");

		menu.transitionImage = TransitionImage(canvas);
		// The loading label is inactive until a script shows it; it sits directly under the
		// canvas, outside the menu object.
		menu.loadingGraphic = Label("Loading", canvas, "LOADING...", false).gameObject;
	}

	static void ReportScene()
	{
		// The report scene has its own canvas and MainMenu object, and the report panel becomes
		// that menu's reportMenu.
		Make<SaveStateLight>("SaveStateLight");
		Transform canvas = UiObj("Canvas", null).transform;
		MainMenu menu = MenuObject(canvas);

		// Unlike the menu panels, the report panel is active from the start. Its leaderboard and
		// exit buttons start hidden and are held again together in postButtons.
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
		// Three coin clips of 0.3 s and two tick clips of 0.1 s, each set with a longer 1.2 s
		// closing clip.
		r.goldClips = new[] { Clip("coin1", 0.3f), Clip("coin2", 0.3f), Clip("coin3", 0.3f) };
		r.timeClips = new[] { Clip("tick1", 0.1f), Clip("tick2", 0.1f) };
		r.goldEnd = Clip("coin_end", 1.2f);
		r.timeEnd = Clip("time_end", 1.2f);
		// Six ids, in this order: the loot board first, then five pages boards numbered 01 to 05.
		r.leaderboardIds = new[] { "YOUR_LEADERBOARD_ID_LOOT", "YOUR_LEADERBOARD_ID_PAGES01", "YOUR_LEADERBOARD_ID_PAGES02",
			"YOUR_LEADERBOARD_ID_PAGES03", "YOUR_LEADERBOARD_ID_PAGES04", "YOUR_LEADERBOARD_ID_PAGES05" };

		menu.transitionImage = TransitionImage(canvas);
	}

	static void DelayedLoadScene(bool loadLastLevel)
	{
		// DelayedLoadLevel is the only object these scenes hold.
		DelayedLoadLevel d = Make<DelayedLoadLevel>("DelayedLoadLevel");
		d.level = 0;
		d.loadLastLevel = loadLastLevel;
	}

	/// <summary>The object holding MainMenu, its music and click, the CRT camera and the wailer it flashes; the panels go under it.</summary>
	static MainMenu MenuObject(Transform canvas)
	{
		// The menu camera is a root object outside the canvas, and it carries the only
		// AudioListener in the menu and report scenes.
		GameObject cam = Obj("MenuCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		// The CRT effect sits on the camera, and MainMenu reaches it through crt.
		CRTEffect crt = cam.AddComponent<CRTEffect>();
		crt.material = Mat("CRT");

		GameObject go = UiObj("MainMenu", canvas);
		MainMenu menu = go.AddComponent<MainMenu>();
		menu.crt = crt;
		// The menu's wailer is a bare inactive root object, separate from the gameplay Wailer that
		// MakeWailer builds.
		menu.wailerObject = Obj("Wailer", null, false);
		menu.clickSound = Clip("click", 0.2f);
		menu.mainSource = go.AddComponent<AudioSource>();
		// Music starts while the scene is built: the 60 s clip is set to loop and Play is called
		// before any frame runs.
		menu.mainSource.clip = Clip("menu_music", 60f);
		menu.mainSource.loop = true;
		menu.mainSource.Play();
		return menu;
	}

	/// <summary>The menu's settings panel: UiSettings on the panel, its sliders calling it as they move.</summary>
	static UiSettings SettingsPanel(Transform parent)
	{
		// UiSettings sits on the inactive panel itself, and its panel field points back at that
		// same object.
		GameObject panel = UiObj("SettingsMenu", parent, false);
		UiSettings s = panel.AddComponent<UiSettings>();
		s.uiSettingsPanel = panel;
		// Ranges and start values: graphics runs 0 to 3 and starts at 2, volume 0 to 1 at 1,
		// brightness 0.5 to 1.5 at 1, and sensitivity 0.1 to 2 at 0.8. The value labels below
		// start with matching text, except volume, which is empty.
		s.sliderGraphics = SettingSlider("GraphicsSlider", panel.transform, 0, 3, 2, s.UpdateValue_Graphics);
		s.sliderVolume = SettingSlider("VolumeSlider", panel.transform, 0, 1, 1, s.UpdateValue_Volume);
		s.sliderBrightness = SettingSlider("BrightnessSlider", panel.transform, 0.5f, 1.5f, 1, s.UpdateValue_Brightness);
		s.sliderSensitivity = SettingSlider("SensitivitySlider", panel.transform, 0.1f, 2, 0.8f, s.UpdateValue_Sensitivity);
		s.sliderValueGraphics = Label("GraphicsValue", panel.transform, "High");
		s.sliderValueVolume = Label("VolumeValue", panel.transform);
		s.sliderValueBrightness = Label("BrightnessValue", panel.transform, "1");
		s.sliderValueSensitivity = Label("SensitivityValue", panel.transform, "0.80");
		// FpsButton is given null text, so it gets no automatic label. Its one label,
		// FpsButtonText, is made here and held as buttonFps.
		s.buttonFps = Label("FpsButtonText", ButtonWithLabel("FpsButton", panel.transform, null).transform);
		ButtonWithLabel("DeleteSaveButton", panel.transform, "DELETE SAVE");
		ButtonWithLabel("SettingsBackButton", panel.transform, "BACK");
		return s;
	}

	static Slider SettingSlider(string name, Transform parent, float min, float max, float value, UnityEngine.Events.UnityAction<float> onChange)
	{
		// The start value is set before the listener is added, so setting it does not call the
		// UiSettings handler; only later changes do.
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
		// A null text skips the label and leaves the button with only its Image. Any other text,
		// even an empty one, makes a child named name + Text.
		if (text != null)
			Label(name + "Text", b.transform, text);
		return b;
	}

	static Image TransitionImage(Transform canvas)
	{
		Image image = Picture("Transition", canvas);
		// The image is transparent black (alpha 0), so it covers nothing until a script raises its
		// alpha.
		image.color = new Color(0, 0, 0, 0);
		return image;
	}

	// ---- Gameplay scenes: the player rig and the level ----

	static readonly string[] levelNames =
	{
		"", "Courtyard", "Great Hall", "Cellar", "Library", "Garden", "Caves", "Attic", "Chapel", "Vault", "",
		"Dream", "Crypt", "", "Ending", "Gatehouse", "", "", "Boathouse", "Old Mill", "", "Orchard", "Church", "Quarry"
	};

	/// <summary>Scene 10 (continue) holds the rig and the level's managers; every other gameplay index adds the room.</summary>
	static void GameplayScene(int index)
	{
		// World's item templates look up the Inventory this rig has just made. StoryObjects later
		// looks up the LevelController made by Level and the SecurityController made by
		// LevelManagers. Reordering these calls breaks both lookups.
		PlayerRig(index);
		LevelManagers(index);
		// World always makes its six item templates. It returns the secret letter for story levels
		// and null for scene 10 and the pages levels.
		GameObject secretLetter = World(index);
		if (index == 10)
			return;
		Level(index);
		// Pages levels (19, 21, 22, 23) skip the shelf items and the story objects; World built
		// nothing in the room for them either.
		if (System.Array.IndexOf(pagesLevels, index) < 0)
		{
			WorldItems();
			StoryObjects(index);
		}
		// secretLetter is null only on pages levels, where Presentation returns before using it.
		Presentation(index, secretLetter);
	}

	public static AudioSource Source(string name, Transform parent, AudioClip clip = null, float volume = 1f)
	{
		// Volume is stored as given. Several callers pass 0, e.g. the sanity drain, the radio
		// source and the closet's breathing.
		AudioSource s = Make<AudioSource>(name, parent);
		s.clip = clip;
		s.volume = volume;
		return s;
	}

	static Transform Place(string name, Transform parent, float x, float y, float z, float yaw = 0)
	{
		// Position and yaw are local to the parent, or world values when there is no parent. Only
		// yaw is set, so pitch and roll stay 0.
		Transform t = Obj(name, parent).transform;
		t.localPosition = new Vector3(x, y, z);
		t.localEulerAngles = new Vector3(0, yaw, 0);
		return t;
	}

	/// <summary>The player rig: one root, kept across loads by the first PlayerController; a later copy destroys itself.</summary>
	static void PlayerRig(int index)
	{
		// Every part of the rig hangs under this one root, including its managers, the UI canvas
		// and the EventSystem.
		Transform rig = Obj("PlayerRig").transform;

		GameObject player = Obj("Player", rig, tag: "Player");
		// The player stands at y 1, above the floor whose top is at 0.
		player.transform.position = new Vector3(0, 1, 0);
		// The plain capsule comes first, so GetComponent<CapsuleCollider>() finds it rather than the controller.
		player.AddComponent<CapsuleCollider>();
		// The controller and its four parts share one object and are linked by hand right after;
		// none of them is found by lookup here.
		player.AddComponent<CharacterController>();
		player.AddComponent<AudioSource>();
		PlayerController controller = player.AddComponent<PlayerController>();
		PlayerMove move = player.AddComponent<PlayerMove>();
		PlayerLook look = player.AddComponent<PlayerLook>();
		PlayerCombat combat = player.AddComponent<PlayerCombat>();
		PlayerVitals vitals = player.AddComponent<PlayerVitals>();
		controller.playerMoveComponent = move;
		controller.playerLookComponent = look;
		controller.playerCombatComponent = combat;
		controller.playerVitalsComponent = vitals;
		// Starts silent: volume 0 on a 4 s clip.
		controller.audioSourceSanityDrain = Source("SanityDrainAudio", player.transform, Clip("sanity_drain", 4), 0);
		controller.playerAvatar = Obj("PlayerAvatar", player.transform, false);
		move.audioSourceFootstep = Source("FootstepAudio", player.transform);
		move.soundFootsteps = new[] { Clip("footstep_1", 0.3f), Clip("footstep_2", 0.3f), Clip("footstep_3", 0.3f) };
		move.soundJump = new[] { Clip("jump", 0.4f) };

		// PlayerLook turns two transforms: the player itself through rotateTransX and the pivot
		// through rotateTransY. The camera sits at the pivot's origin, 1 + 0.7 = 1.7 above the
		// floor.
		Transform pivot = Place("CameraPivot", player.transform, 0, 0.7f, 0);
		look.rotateTransX = player.transform;
		look.rotateTransY = pivot;
		GameObject cam = Obj("PlayerCamera", pivot);
		cam.transform.localPosition = Vector3.zero;
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<FlareLayer>();
		CameraClip clip = cam.AddComponent<CameraClip>();
		clip.clipColour = Color.black;
		CameraRenderPostProcess post = cam.AddComponent<CameraRenderPostProcess>();
		post.horrorMaterial = Mat("HorrorPostProcess");
		post.dreamMaterial = Mat("DreamPostProcess");
		// Host.Tap projects through this camera's transform, so a tapped object must fall inside
		// this camera's viewport.
		controller.cameraTransform = cam.transform;

		// The HUD weapon hangs under a sway object under the camera, and the tablet under the
		// weapon starts hidden.
		Transform sway = Obj("HudSway", cam.transform).transform;
		sway.gameObject.AddComponent<HudWeaponSway>();
		GameObject hud = Obj("HudWeapon", sway);
		hud.AddComponent<HudWeapon>().anim = hud.AddComponent<Animator>();
		combat.hudWeaponTablet = Obj("HudTablet", hud.transform, false);
		controller.hudWeaponController = HudItems(cam.transform);

		// The two transition doors and the attic sit at y -50, -60 and -70, far below the floor.
		// All three start inactive, and each has its own camera.
		controller.transitionDoor = TransitionDoorObject("TransitionDoor", rig, -50, false).gameObject;
		controller.transitionDoorDouble = TransitionDoorObject("TransitionDoorDouble", rig, -60, true).gameObject;
		TransitionAttic attic = Make<TransitionAttic>("TransitionAttic", rig, false);
		attic.transform.position = new Vector3(0, -70, 0);
		attic.cameraTransform = Make<Camera>("TransitionCamera", attic.transform).transform;
		attic.door = Make<Animation>("AtticDoor", attic.transform);
		attic.sourceToPlay = attic.gameObject.AddComponent<AudioSource>();
		attic.sourceToPlay.clip = Clip("attic_open", 1.5f);
		controller.transitionAtticDoor = attic.gameObject;

		Make<SaveState>("SaveState", rig);
		Inventory inventory = Make<Inventory>("Inventory", rig);
		// Eight inventory slots, matching the eight slot images in InventoryUi. The manifest
		// starts empty and grows by one per AddToManifest call.
		inventory.items = new Item[8];
		inventory.itemManifest = new Item[0];
		// The twelve carried-item templates go in first, and World adds six more. Gameplay
		// manifests therefore end with 18 entries, while the ending scene, which has no World,
		// keeps 12.
		CarriedItemTemplates(inventory);
		Make<InputController>("InputController", rig);
		AudioController audio = Make<AudioController>("AudioController", rig);
		audio.channelUi = Source("ChannelUi", audio.transform);
		audio.channelMusic = Source("ChannelMusic", audio.transform, Clip("music_ambient", 60));
		audio.pagesEndingSound = Clip("pages_ending", 4);
		audio.musicClip_Tense1 = Clip("music_tense_1", 60);
		audio.musicClip_Tense2 = Clip("music_tense_2", 60);
		audio.musicClip_Tense3 = Clip("music_tense_3", 60);

		// RigUi returns the joystick and PlayerMove holds it; Host.Walk reads its radius through
		// PlayerMove.main.
		move.joystick = RigUi(rig, index);
		Make<UnityEngine.EventSystems.EventSystem>("EventSystem", rig);
	}

	static TransitionDoor TransitionDoorObject(string name, Transform rig, float y, bool isDouble)
	{
		TransitionDoor t = Make<TransitionDoor>(name, rig, false);
		t.transform.position = new Vector3(0, y, 0);
		t.cameraTransform = Make<Camera>("TransitionCamera", t.transform).transform;
		t.door = Place(isDouble ? "DoorLeft" : "Door", t.transform, isDouble ? -0.6f : 0, 0, 2);
		if (isDouble)
			t.doorSecondary = Place("DoorRight", t.transform, 0.6f, 0, 2);
		t.sourceToPlay = t.gameObject.AddComponent<AudioSource>();
		t.sourceToPlay.clip = Clip("door_creak", 1.5f);
		return t;
	}

	/// <summary>The seven held items, inactive until used; those with a power-up spawn it from a template.</summary>
	static HudWeaponController HudItems(Transform cam)
	{
		HudWeaponController c = Make<HudWeaponController>("HudItems", cam);
		c.useItemSaniT = HudItem<HudUseItem>("UseItemSaniT", c.transform, null);
		c.useItemSaniT.flashSanityDisplayOnEnd = true;
		HudUseItemEffigy effigy = HudItem<HudUseItemEffigy>("UseItemEffigy", c.transform, PowerupTemplate<PowerupEffigy>("PowerupEffigy", Item.UseItemType.Effigy));
		effigy.snapFx = Make<ParticleSystem>("SnapFx", effigy.transform);
		c.useItemEffigy = effigy;
		PowerupSecurityScanner scanner = PowerupTemplate<PowerupSecurityScanner>("PowerupSecurityScanner", Item.UseItemType.SecurityScan);
		scanner.soundUsageClick = Clip("scanner_click", 0.1f);
		c.useItemSecurityScanner = HudItem<HudUseItemSecurityScanner>("UseItemSecurityScanner", c.transform, scanner);
		c.useItemAdrenaline = HudItem<HudUseItem>("UseItemAdrenaline", c.transform, PowerupTemplate<PowerupAdrenaline>("PowerupAdrenaline", Item.UseItemType.Adrenaline));
		c.useItemSanityProtect = HudItem<HudUseItem>("UseItemSanityProtect", c.transform, PowerupTemplate<PowerupSanityProtect>("PowerupSanityProtect", Item.UseItemType.Protector));
		c.useItemNoiseMaker = HudItem<HudUseItem>("UseItemNoiseMaker", c.transform, null);
		PowerupMotionTracker tracker = PowerupTemplate<PowerupMotionTracker>("PowerupMotionTracker", Item.UseItemType.MotionTracker);
		tracker.soundUsageClick = Clip("tracker_click", 0.1f);
		c.useItemMotionTracker = HudItem<HudUseItem>("UseItemMotionTracker", c.transform, tracker);
		return c;
	}

	static T HudItem<T>(string name, Transform parent, Powerup powerup) where T : HudUseItem, new()
	{
		T item = Make<T>(name, parent, false);
		item.camAttach = Obj("CamAttach", item.transform).transform;
		item.camAttach.localEulerAngles = new Vector3(20, 0, 0);
		item.playSound = Clip(name + "_sound", 1);
		item.spawnPowerup = powerup != null ? powerup.transform : null;
		return item;
	}

	static T PowerupTemplate<T>(string name, Item.UseItemType type) where T : Powerup, new()
	{
		GameObject go = Obj(name, tag: "Powerup");
		T p = go.AddComponent<T>();
		p.type = type;
		Engine.MakePrefab(go);
		return p;
	}

	/// <summary>The rig's canvas: UiController and every panel its scripts use. Returns the joystick.</summary>
	static LeftJoystick RigUi(Transform rig, int index)
	{
		// The canvas is centred at (960, 540) and is 1920 by 1080. Every UI position below uses
		// this lower-left pixel frame.
		GameObject canvas = UiObj("UI", rig, true, 960, 540, 1920, 1080);
		UiController ui = canvas.AddComponent<UiController>();
		Transform c = canvas.transform;
		// Only scene 13 turns on the movement tutorial.
		ui.useMoveTutorial = index == 13;

		ui.uiControls = UiObj("Controls", c);
		// The joystick is 400 by 400, centred at (320, 320). Host.Walk touches down at a sixth of
		// the screen width and a quarter of its height, which on 1920 by 1080 is (320, 270),
		// inside this square.
		LeftJoystick joystick = UiObj("Joystick", ui.uiControls.transform, true, 320, 320, 400, 400).AddComponent<LeftJoystick>();
		ui.uiJoystickLeft = joystick.gameObject;
		// The inventory and settings buttons sit in the top corners at y 980. The security button,
		// hidden at start, sits just below inventory at y 840.
		ui.uiButtonInventory = MakeButton("ButtonInventory", ui.uiControls.transform, true, 1820, 980, 120, 120);
		ui.uiInventoryToggle = ui.uiButtonInventory.gameObject;
		ui.uiButtonSecurity = MakeButton("ButtonSecurity", ui.uiControls.transform, false, 1820, 840, 120, 120);
		ui.uiButtonSecurityTabletButton = ui.uiButtonSecurity.gameObject;
		MakeButton("ButtonSettings", ui.uiControls.transform, true, 100, 980, 120, 120);
		// The chained assignment puts one sprite object both in the button's image and in the Base
		// field.
		ui.uiButtonInventoryBase = ui.uiButtonInventory.image.sprite = Art("button_inventory");
		ui.uiButtonInventoryToggled = Art("button_inventory_toggled");
		ui.uiButtonSecurityBase = ui.uiButtonSecurity.image.sprite = Art("button_security");
		ui.uiButtonSecurityToggled = Art("button_security_toggled");

		// The closet's leave button starts hidden. Its security button is a child, so it shows
		// only while the leave button does.
		ui.uiClosetLeaveButton = MakeButton("ClosetLeaveButton", c, false, 960, 150, 300, 120).gameObject;
		ui.uiButtonSecurityCloset = MakeButton("ButtonSecurityCloset", ui.uiClosetLeaveButton.transform, true, 1820, 840, 120, 120);

		ui.uiVitals = VitalsUi(c);
		// uiGameplayElements holds the vitals object and the same joystick object as
		// uiJoystickLeft.
		ui.uiGameplayElements = new[] { ui.uiVitals.gameObject, ui.uiJoystickLeft };
		// These four labels start inactive with empty text.
		ui.uiKeyPrompt = Label("KeyPrompt", c, "", false);
		ui.uiGenericPrompt = Label("GenericPrompt", c, "", false);
		ui.uiInventoryPrompt = Label("InventoryPrompt", c, "", false);
		ui.uiTutorialText = Label("TutorialText", c, "", false);
		ui.uiTutorialSecurity = Tutorial("TutorialSecurity", c, "The tablet shows the house's cameras.");
		ui.uiTutorialWailer = Tutorial("TutorialWailer", c, "Don't look at it for long.");
		ui.uiTutorialStorageBox = Tutorial("TutorialStorageBox", c, "Keep what you don't carry in the storage box.");
		// No script hides the inventory and camera tutorials, so they are hints that let taps reach the world.
		ui.uiTutorialInventory = Hint("TutorialInventory", c, "Open the inventory to use your items.");
		// Both hints are inactive labels with no close button.
		ui.uiTutorialCamera = Hint("TutorialCamera", c, "Tap the tablet to see the cameras.");
		ui.uiLoading = Label("Loading", c, "LOADING...", false).gameObject;
		// The two debug labels are active but empty, so Show prints them only once a script writes
		// to them.
		ui.debugText = Label("DebugText", c);
		ui.debugText2 = Label("DebugText2", c);

		ui.soundClick = Clip("ui_click", 0.1f);
		ui.soundInventory = Clip("ui_inventory", 0.3f);
		ui.soundSecurity = Clip("ui_security", 0.3f);
		ui.soundReadScrapbook = Clip("ui_scrapbook", 0.5f);
		ui.soundStorageOpen = Clip("storage_open", 0.5f);
		ui.soundStorageClose = Clip("storage_close", 0.5f);
		ui.soundStorageSwapItem = Clip("storage_swap", 0.3f);
		ui.soundStoragePageSwap = Clip("storage_page", 0.2f);

		// InventoryUi fills fields of ui directly and returns nothing. ScrapbookUi also sets
		// ui.uiScrapbookPanel, besides returning its component.
		InventoryUi(ui, c);
		ui.uiScrapbook = ScrapbookUi(ui, c);
		ui.uiRadio = RadioUi(c);
		ui.uiSettings = SettingsUi(c);
		ui.uiSecurityTablet = SecurityTabletUi(c);
		ui.uiDoorCode = DoorCodeUi(c);

		ui.transitions = Make<UiTransition>("Transition", c);
		// The transition image is solid black but inactive. The intro fade flag is on for every
		// rig, including the ending scene's.
		ui.transitions.transitionImage = Picture("TransitionImage", ui.transitions.transform, false, 960, 540, 1920, 1080);
		ui.transitions.transitionImage.color = Color.black;
		ui.transitions.useIntroFade = true;
		// The now-entering group starts hidden, with its second text empty.
		ui.uiNowEntering = UiObj("NowEntering", c, false).AddComponent<UiEntering>();
		ui.uiNowEntering.text1 = Label("EnteringText1", ui.uiNowEntering.transform, "NOW ENTERING");
		ui.uiNowEntering.text2 = Label("EnteringText2", ui.uiNowEntering.transform);
		return joystick;
	}

	static GameObject Tutorial(string name, Transform parent, string text)
	{
		// The panel covers the whole 1920 by 1080 frame and starts hidden. Its close button, at
		// (960, 200), is named after the panel with Close appended.
		GameObject panel = Picture(name, parent, false, 960, 540, 1920, 1080).gameObject;
		Label(name + "Text", panel.transform, text);
		MakeButton(name + "Close", panel.transform, true, 960, 200, 300, 120);
		return panel;
	}

	static GameObject Hint(string name, Transform parent, string text)
	{
		Text hint = Label(name, parent, text, false);
		hint.raycastTarget = false;
		return hint.gameObject;
	}

	static UiVitals VitalsUi(Transform parent)
	{
		UiVitals v = UiObj("Vitals", parent).AddComponent<UiVitals>();
		Transform t = v.transform;
		// The labels start with text for 100% sanity and $0 fortune, before any script updates
		// them.
		v.uiSanityAmount = Label("SanityAmount", t, "SANITY: 100%");
		v.uiSanityUpdated = Picture("SanityUpdated", t);
		// A pale green image at alpha 0, invisible until its alpha is raised.
		v.uiSanityUpdated.color = new Color(0.5f, 1, 0.5f, 0);
		v.uiFortuneAmount = Label("FortuneAmount", t, "FORTUNE: $0");
		v.uiFortuneOffset = Label("FortuneOffset", t);
		v.uiFortuneUpdated = Picture("FortuneUpdated", t);
		// Each timer is an inactive group holding its text label. There are five, one for each
		// power-up template that HudItems makes.
		v.timerEffigy = UiObj("TimerEffigy", t, false);
		v.textEffigy = Label("EffigyTime", v.timerEffigy.transform);
		v.timerSecurityScan = UiObj("TimerSecurityScan", t, false);
		v.textSecurityScan = Label("SecurityScanTime", v.timerSecurityScan.transform);
		v.timerAdrenaline = UiObj("TimerAdrenaline", t, false);
		v.textAdrenaline = Label("AdrenalineTime", v.timerAdrenaline.transform);
		v.timerProtector = UiObj("TimerProtector", t, false);
		v.textProtector = Label("ProtectorTime", v.timerProtector.transform);
		v.timerMotionTracker = UiObj("TimerMotionTracker", t, false);
		v.textMotionTracker = Label("MotionTrackerTime", v.timerMotionTracker.transform);
		v.textTimerVault = Label("VaultTimer", t, "", false);
		// The pages-mode group starts hidden, showing 00:00 and 0 of 8, the eight pages that Pages
		// lays out.
		v.uiPagesMode = UiObj("PagesMode", t, false);
		v.uiPagesModeTime = Label("PagesTime", v.uiPagesMode.transform, "00:00");
		v.uiPagesModePagesCollected = Label("PagesCollected", v.uiPagesMode.transform, "PAGES: 0/8");
		return v;
	}

	static void InventoryUi(UiController ui, Transform parent)
	{
		// InventoryPanel is both the background image and the panel object. The chained assignment
		// makes the base background the sprite shown at start.
		ui.uiInventoryBackground = Picture("InventoryPanel", parent, false, 960, 540, 1920, 1080);
		ui.uiInventoryPanel = ui.uiInventoryBackground.gameObject;
		Transform p = ui.uiInventoryPanel.transform;
		ui.uiBackgroundInventory = ui.uiInventoryBackground.sprite = Art("inventory_background");
		ui.uiBackgroundStorageBox = Art("storage_background");
		ui.inventoryNoItem = Art("no_item");
		ui.uiInventoryHeader = Label("InventoryHeader", p, "INVENTORY");
		ui.inventoryImages = new Image[8];
		ui.inventorySelectionImages = new Image[8];
		for (int i = 0; i < 8; i++)
		{
			// Slots form two rows of four: x = 300 + 200 × (i % 4) and y = 700 - 200 × (i / 4), so
			// slot 5 sits at (500, 500). Each selection frame shares its slot's centre, is 10
			// pixels larger, and has its Image disabled.
			ui.inventoryImages[i] = MakeButton("InventorySlot" + i, p, true, 300 + 200 * (i % 4), 700 - 200 * (i / 4), 160, 160).image;
			ui.inventorySelectionImages[i] = Picture("InventorySelection" + i, p, true, 300 + 200 * (i % 4), 700 - 200 * (i / 4), 170, 170);
			ui.inventorySelectionImages[i].enabled = false;
		}
		ui.uiInventoryItemTitle = Label("ItemTitle", p);
		ui.uiInventoryItemDescription = Label("ItemDescription", p);
		ui.uiInventoryButtonUse = MakeButton("ButtonUse", p, false, 1300, 300, 240, 100).gameObject;
		ui.uiInventoryButtonDrop = MakeButton("ButtonDrop", p, false, 1600, 300, 240, 100).gameObject;
		ui.uiScrapbookButton = MakeButton("ButtonScrapbook", p, true, 1600, 900, 200, 100).gameObject;
		// The storage panel sits inside the inventory panel and starts hidden, so it can show only
		// while the inventory does.
		ui.uiStorageBoxPanel = UiObj("StorageBoxPanel", p, false);
		Transform s = ui.uiStorageBoxPanel.transform;
		ui.storageBoxImages = new Image[4];
		ui.storageBoxSelectionImages = new Image[4];
		for (int i = 0; i < 4; i++)
		{
			// Four storage slots in one row at y 600, with x = 1200 + 180 × i, so slot 3 is at
			// 1740.
			ui.storageBoxImages[i] = MakeButton("StorageSlot" + i, s, true, 1200 + 180 * i, 600, 160, 160).image;
			ui.storageBoxSelectionImages[i] = Picture("StorageSelection" + i, s, true, 1200 + 180 * i, 600, 170, 170);
			ui.storageBoxSelectionImages[i].enabled = false;
		}
		ui.storageBoxPageDisplay = Label("StoragePage", s, "PAGE 1/8");
		MakeButton("StorageNextPage", s, true, 1800, 400, 120, 100);
		MakeButton("StoragePreviousPage", s, true, 1100, 400, 120, 100);
	}

	static UiScrapbook ScrapbookUi(UiController ui, Transform parent)
	{
		UiScrapbook book = UiObj("Scrapbook", parent).AddComponent<UiScrapbook>();
		ui.uiScrapbookPanel = Picture("ScrapbookPanel", book.transform, false, 960, 540, 1920, 1080).gameObject;
		book.locationTitleText = Label("ScrapbookTitle", ui.uiScrapbookPanel.transform);
		book.scrapbookPages = new UiScrapbook.ScrapbookPage[8];
		for (int p = 0; p < 8; p++)
		{
			// Each of the eight pages holds ten entry pictures in a row, with x = 400 + 120 × i,
			// so entry 9 is at 1480; pages and entries all start hidden. Names count p from 0, but
			// description counts from 1.
			var page = new UiScrapbook.ScrapbookPage { description = "Page " + (p + 1), pagePanel = UiObj("ScrapbookPage" + p, ui.uiScrapbookPanel.transform, false), pageObjects = new GameObject[10] };
			for (int i = 0; i < 10; i++)
				page.pageObjects[i] = Picture("ScrapbookPage" + p + "Entry" + i, page.pagePanel.transform, false, 400 + 120 * i, 540, 100, 100).gameObject;
			book.scrapbookPages[p] = page;
		}
		MakeButton("ScrapbookClose", ui.uiScrapbookPanel.transform, true, 1800, 980, 120, 120);
		// The new-entry banner and the letter panel are children of the scrapbook object, not of
		// its panel, so closing the scrapbook panel does not hide them.
		book.uiScrapbookNewEntry = Picture("ScrapbookNewEntry", book.transform, false, 960, 900, 400, 100).gameObject;
		book.uiLetterPanel = Picture("LetterPanel", book.transform, false, 960, 540, 1920, 1080).gameObject;
		book.uiLetterImage = Picture("LetterImage", book.uiLetterPanel.transform, true, 960, 540, 800, 1000);
		book.newScrapbookEntrySound = Clip("scrapbook_new_entry", 1);
		return book;
	}

	/// <summary>The radio with talks 0 to 24, each of two lines with their clips.</summary>
	static UiRadio RadioUi(Transform parent)
	{
		UiRadio radio = UiObj("Radio", parent).AddComponent<UiRadio>();
		// The dialogue text and its shadow start hidden, and the radio source starts at volume 0.
		radio.textDialogueDisplay = Label("RadioText", radio.transform, "", false);
		radio.textShadow = Picture("RadioTextShadow", radio.transform, false).gameObject;
		radio.radioActivateClip = Clip("radio_on", 0.5f);
		radio.radioDeactivateClip = Clip("radio_off", 0.5f);
		radio.radioSource = Source("RadioSource", radio.transform, null, 0);
		radio.radioTalkSource = Source("RadioTalkSource", radio.transform);
		// With 25 talks, indices 0 to 24 are in range; the radio trigger uses 5 and the dream
		// trigger 6.
		radio.chunks = new UiRadio.DialogueChunk[25];
		// Each talk has two lines with clips of 2 s and 3 s, plus half-second delays at the start,
		// between the lines and at the end.
		for (int i = 0; i < radio.chunks.Length; i++)
			radio.chunks[i] = new UiRadio.DialogueChunk
			{
				description = "Talk " + i,
				dialogues = new[] { "Radio " + i + ": first line.", "Radio " + i + ": second line." },
				dialogueSound = new[] { Clip("radio_" + i + "_1", 2), Clip("radio_" + i + "_2", 3) },
				delayBetweenTalks = 0.5f,
				startDelay = 0.5f,
				endDelay = 0.5f
			};
		return radio;
	}

	static UiSettings SettingsUi(Transform parent)
	{
		// This is a second UiSettings, on the rig's own panel. It has the same slider ranges as
		// the menu's, but empty value labels and no back or delete button.
		UiSettings s = UiObj("Settings", parent).AddComponent<UiSettings>();
		s.uiSettingsPanel = Picture("SettingsPanel", s.transform, false, 960, 540, 1920, 1080).gameObject;
		Transform p = s.uiSettingsPanel.transform;
		s.sliderGraphics = SettingSlider("SliderGraphics", p, 0, 3, 2, s.UpdateValue_Graphics);
		s.sliderVolume = SettingSlider("SliderVolume", p, 0, 1, 1, s.UpdateValue_Volume);
		s.sliderBrightness = SettingSlider("SliderBrightness", p, 0.5f, 1.5f, 1, s.UpdateValue_Brightness);
		s.sliderSensitivity = SettingSlider("SliderSensitivity", p, 0.1f, 2, 0.8f, s.UpdateValue_Sensitivity);
		s.sliderValueGraphics = Label("GraphicsValue", p);
		s.sliderValueVolume = Label("VolumeValue", p);
		s.sliderValueBrightness = Label("BrightnessValue", p);
		s.sliderValueSensitivity = Label("SensitivityValue", p);
		s.buttonFps = Label("ButtonFps", p);
		return s;
	}

	static UiSecurityTablet SecurityTabletUi(Transform parent)
	{
		UiSecurityTablet s = UiObj("SecurityTablet", parent).AddComponent<UiSecurityTablet>();
		s.uiSecurityTablet = Picture("SecurityTabletPanel", s.transform, false, 960, 540, 1920, 1080).gameObject;
		Transform p = s.uiSecurityTablet.transform;
		// Six camera buttons run down the left with y = 900 - 140 × i, so button 5 is at (200,
		// 200). Each has its name label inside it.
		s.uiCameraButtons = new Button[6];
		s.uiCameraNames = new Text[6];
		for (int i = 0; i < 6; i++)
		{
			s.uiCameraButtons[i] = MakeButton("CameraButton" + i, p, true, 200, 900 - 140 * i, 300, 120);
			s.uiCameraNames[i] = Label("CameraName" + i, s.uiCameraButtons[i].transform);
		}
		s.uiCurrentCameraName = Label("CurrentCameraName", p);
		s.buttonBase = Art("camera_button");
		s.buttonSelected = Art("camera_button_selected");
		// The map is 200 by 200 at (1600, 300). Its blips are children at the map's centre, and
		// the wailer's two blips are hidden.
		s.uiSecurityMap = Picture("SecurityMap", p, true, 1600, 300, 200, 200);
		s.uiSecurityBlipPlayer = Picture("BlipPlayer", s.uiSecurityMap.transform, true, 0, 0, 10, 10);
		s.uiSecurityBlipCurrentCamera = Picture("BlipCamera", s.uiSecurityMap.transform, true, 0, 0, 10, 10);
		s.uiSecurityWailerPosition = Picture("BlipWailer", s.uiSecurityMap.transform, false, 0, 0, 10, 10);
		s.uiSecurityWailerTarget = Picture("BlipWailerTarget", s.uiSecurityMap.transform, false, 0, 0, 10, 10);
		s.glitchFx = Picture("GlitchFx", p, false, 960, 540, 1920, 1080).gameObject;
		s.soundChangeCamera = Clip("camera_change", 0.2f);
		return s;
	}

	static UiDoorCode DoorCodeUi(Transform parent)
	{
		// The keypad panel is a hidden full-screen picture. UiDoorCode sits on the same object,
		// and its display starts at 0000.
		UiDoorCode d = Picture("DoorCode", parent, false, 960, 540, 1920, 1080).gameObject.AddComponent<UiDoorCode>();
		d.uiDoorCode = Label("DoorCodeText", d.transform, "0000");
		d.audioSource = d.gameObject.AddComponent<AudioSource>();
		d.soundPressButton = Clip("keypad_press", 0.1f);
		d.soundSuccess = Clip("keypad_success", 0.5f);
		d.soundFailed = Clip("keypad_failed", 0.5f);
		// Ten keys in rows of three: x = 760 + 200 × (i % 3) and y = 800 - 160 × (i / 3). Key 0 is
		// at (760, 800), and key 9, alone in the fourth row, is at (760, 320).
		for (int i = 0; i < 10; i++)
			MakeButton("DoorCodeButton" + i, d.transform, true, 760 + 200 * (i % 3), 800 - 160 * (i / 3), 160, 140);
		return d;
	}

	/// <summary>What the rig's scripts reach in every gameplay scene: the AI with its (inactive) wailer, the security cameras, the game mode.</summary>
	static void LevelManagers(int index)
	{
		AiController ai = Make<AiController>("AiController");
		// The four path points are the corners of a 30 by 30 square at ±15 on x and z, well inside
		// the 60 by 60 floor.
		ai.pathPoints = new[] { Place("PathPoint0", ai.transform, -15, 0, -15), Place("PathPoint1", ai.transform, 15, 0, -15), Place("PathPoint2", ai.transform, 15, 0, 15), Place("PathPoint3", ai.transform, -15, 0, 15) };
		ai.wailer = MakeWailer();

		SecurityController security = Make<SecurityController>("SecurityController");
		// The map covers (-20, -20) to (20, 20). The camera list starts empty, and StoryObjects
		// fills it on story levels other than 13.
		security.mapMarkerLower = Place("MapMarkerLower", security.transform, -20, 0, -20);
		security.mapMarkerUpper = Place("MapMarkerUpper", security.transform, 20, 0, 20);
		security.mapGraphic = Art("security_map");
		security.cameras = new SecurityCamera[0];

		GameMode mode = Make<GameMode>("GameMode");
		// IndexOf gives 0 to 3 on a pages level and -1 elsewhere, so pagesLevelIndex is 1 to 4
		// there and 0 otherwise. Scene 21, for example, gives position 1 and pagesLevelIndex 2.
		int pages = System.Array.IndexOf(new[] { 19, 21, 22, 23 }, index);
		mode.isPagesMode = pages >= 0;
		mode.pagesLevelIndex = pages + 1;
	}

	/// <summary>The wailer, inactive until woken, standing behind the spawn point.</summary>
	static Wailer MakeWailer()
	{
		GameObject go = Obj("Wailer", null, false, "Monster");
		go.transform.position = new Vector3(0, 0, -18);
		// The agent and the capsule are added before Wailer, and Wailer's fields are then wired to
		// them by hand.
		UnityEngine.AI.NavMeshAgent agent = go.AddComponent<UnityEngine.AI.NavMeshAgent>();
		CapsuleCollider body = go.AddComponent<CapsuleCollider>();
		// The capsule's centre is lifted 1, so the body rises from the wailer's feet.
		body.center = new Vector3(0, 1, 0);
		Wailer w = go.AddComponent<Wailer>();
		w.agent = agent;
		w.anim = go.AddComponent<Animator>();
		w.audioSource = go.AddComponent<AudioSource>();
		w.audioSource.clip = Clip("wailer_wail", 5);
		w.audioSource.loop = true;
		w.soundGrabPlayer = Clip("wailer_grab", 3);
		w.soundEffigyScream = Clip("effigy_scream", 2);
		w.soundEffigyScreamDistant = Clip("effigy_scream_distant", 2);
		w.cameraDisturbance = Source("CameraDisturbance", go.transform, Clip("camera_disturbance", 2), 0);
		// The camera connection point is 1.8 up and 0.6 forward, turned 180 to face back toward
		// the wailer.
		w.wailerCameraConnect = Place("CameraConnect", go.transform, 0, 1.8f, 0.6f, 180);
		w.effigyFx = Obj("EffigyFx", go.transform, false);
		w.baseRenderer = Make<SkinnedMeshRenderer>("WailerMesh", go.transform);
		return w;
	}

	/// <summary>The room: a floor 60 by 60 (top at y 0) around the spawn points at the origin, facing +z, and the closet.</summary>
	static LevelController Level(int index)
	{
		BoxCollider floor = Make<BoxCollider>("Floor");
		// Only a collider: centred 0.5 down with height 1, its top face is at y 0, and it spans
		// -30 to 30 on x and z.
		floor.center = new Vector3(0, -0.5f, 0);
		floor.size = new Vector3(60, 1, 60);

		LevelController level = Make<LevelController>("LevelController");
		// Indices 24 and above get an empty name. Inside the table, 0, 10, 13, 16, 17 and 20 are
		// empty too, so the tutorial level 13 has no name.
		level.levelName = index < levelNames.Length ? levelNames[index] : "";
		// Levels 1 to 8 use their index minus one, so level 4 uses 3; every other level, 9
		// included, uses 0.
		level.useScrapbookIndex = index >= 1 && index <= 8 ? index - 1 : 0;
		level.useDreamFx = index == 11;
		// The clipping override is 60 in level 5, 12 in level 6 and 0 elsewhere; only level 6 also
		// ignores the skybox setting.
		level.cameraOverrideClipping = index == 5 ? 60 : index == 6 ? 12 : 0;
		level.ignoreSettingSkybox = index == 6;
		// Eight spawn points, all at (0, 1, 0) facing +z, so whichever one is picked, the player
		// starts in the same spot.
		level.spawnPoints = new Transform[8];
		for (int i = 0; i < level.spawnPoints.Length; i++)
			level.spawnPoints[i] = Place("SpawnPoint" + i, level.transform, 0, 1, 0);
		// An ambient source at 0.6 volume, listed as the level's only fade source.
		level.fadeSources = new[] { Source("Ambience", level.transform, Clip("ambience", 30), 0.6f) };

		// The closet stands in the far corner at negative x and positive z, away from the world
		// strip and the story rows.
		Closet(level.transform, new Vector3(-25, 1, 25));
		return level;
	}

	/// <summary>A closet to hide in, out of the clear middle of the room; its door faces -z.</summary>
	static InteractiveCloset Closet(Transform parent, Vector3 position)
	{
		// UID 9001, far from every other group of ids. The box is 1.2 wide, 2 high and 1 deep.
		InteractiveCloset closet = WorldThing<InteractiveCloset>("Closet", parent, 9001, position.x, position.y, position.z, new Vector3(1.2f, 2, 1));
		GameObject go = closet.gameObject;
		closet.anim = go.AddComponent<Animation>();
		// One clip serves as both the Animation's default clip and startingClip.
		closet.startingClip = closet.anim.clip = new AnimationClip { name = "idle" };
		closet.handObjects = new[] { Obj("ClosetHands", go.transform, false) };
		closet.playerPosEnter = Place("PlayerPosEnter", go.transform, 0, 0, 0);
		// The exit point is 1.5 in front of the door (local -z), turned 180. The wailer point
		// shares that spot at local y -1, which is floor level since the closet stands at y 1.
		closet.playerPosExit = Place("PlayerPosExit", go.transform, 0, 0, -1.5f, 180);
		closet.wailerPos = Place("WailerPos", go.transform, 0, -1, -1.5f);
		// The closet camera sits 0.7 above the closet's centre and just inside it, turned to look
		// out of the door.
		closet.cameraTransform = Place("ClosetCamera", go.transform, 0, 0.7f, -0.2f, 180);
		closet.soundOpen = Clip("closet_open", 1);
		closet.soundClose = Clip("closet_close", 1);
		closet.smashClip = Clip("closet_smash", 1);
		closet.smashFx = Make<ParticleSystem>("SmashFx", go.transform);
		closet.breathingSource = Source("Breathing", go.transform, Clip("breathing", 3), 0);
		return closet;
	}

	// ---- The world's objects in the level: items, doors, drawers, quests, letters ----

	// ---- Items: pickups, inventory, storage box, HUD items ----

	static readonly string[] carriedItemNames = { "Sani-T", "Effigy", "Security Scanner", "Adrenaline", "Protector", "Motion Tracker", "Noise Maker", "Skull Key", "Book Key", "Sun Key", "Pillar Key", "Old Key" };
	/// <summary>
	/// Runs parallel to the first seven carriedItemNames. Names past index 6 have no use type and
	/// become keys in CarriedItem.
	/// </summary>
	static readonly Item.UseItemType[] carriedItemUses = { Item.UseItemType.SaniT, Item.UseItemType.Effigy, Item.UseItemType.SecurityScan, Item.UseItemType.Adrenaline, Item.UseItemType.Protector, Item.UseItemType.MotionTracker, Item.UseItemType.NoiseMaker };

	/// <summary>The pickups on a shelf along x 5 (z -8 to 6, chest high), reached from x 3.5, and the storage box on a stand at its end.</summary>
	static void WorldItems()
	{
		// Coins (UID 101) and the tablet (UID 115) do not go into the inventory. They sit at z -7
		// and -8, ahead of the carried items.
		ItemTreasure coins = Pickup<ItemTreasure>("Gold Coins", 101, "A handful of old coins.");
		coins.addToInventory = false;
		coins.transform.position = new Vector3(5, 1.3f, -7);
		ItemTablet tablet = Pickup<ItemTablet>("Security Tablet", 115, "It shows the security cameras.");
		tablet.addToInventory = false;
		tablet.transform.position = new Vector3(5, 1.3f, -8);
		// Item i goes to z = -6 + i, so Sani-T (UID 102) is at -6 and Old Key (UID 113) at 5.
		for (int i = 0; i < carriedItemNames.Length; i++)
			CarriedItem(i).transform.position = new Vector3(5, 1.3f, -6 + i);
		// A second Adrenaline is built from index 3 and renumbered to UID 114, so the two copies
		// keep distinct ids; it goes at the end of the shelf, z 6.
		Item second = CarriedItem(3);
		second.GetComponent<UID>().id = 114;
		second.name = "Adrenaline2";
		second.transform.position = new Vector3(5, 1.3f, 6);

		// The storage box, UID 120, stands at z 7.5 beyond the last pickup and has no parent, like
		// the pickups.
		WorldThing<InteractiveUseStorageBox>("StorageBox", null, 120, 5, 0.9f, 7.5f, new Vector3(1, 0.6f, 0.8f));
	}

	/// <summary>A carried item (UID 102 on): use items of each HUD type, the Sani-T granting sanity, the four major keys and a plain key.</summary>
	static Item CarriedItem(int i)
	{
		string name = carriedItemNames[i];
		// Indices 7 to 11 are keys with UIDs 109 to 113. The name match sets at most one major
		// flag, and sets none for Old Key.
		if (i >= carriedItemUses.Length)
		{
			ItemKey key = Pickup<ItemKey>(name, 102 + i, "An old key.");
			key.isMajorKeySkull = name == "Skull Key";
			key.isMajorKeyBook = name == "Book Key";
			key.isMajorKeySun = name == "Sun Key";
			key.isMajorKeyPillar = name == "Pillar Key";
			// Of all the keys, only the Skull Key saves on pickup.
			key.saveOnPickup = key.isMajorKeySkull;
			return key;
		}
		// Use items can be dropped and take the use type at the same index, so i = 3 gives
		// Adrenaline with UID 105.
		Item item = Pickup<Item>(name, 102 + i, "Use it when in need.");
		item.canBeDropped = true;
		item.useType = carriedItemUses[i];
		// Clip names use the item name as it stands, e.g. use_Sani-T, hyphens and spaces included.
		item.useSound = Clip("use_" + name, 0.5f);
		if (item.useType == Item.UseItemType.SaniT)
		{
			// Only Sani-T gets an ItemUserVitals, adding 30 sanity, set as what the item activates
			// on use.
			ItemUserVitals vitals = item.gameObject.AddComponent<ItemUserVitals>();
			vitals.increaseSanity = 30;
			item.activateOnUse = vitals;
		}
		return item;
	}

	static T Pickup<T>(string name, int uid, string description) where T : Item, new()
	{
		// Each pickup is an active root object tagged Item, with a 0.4 cube box and its UID. It
		// stays at the origin unless the caller places it.
		GameObject go = Obj(name, null, true, "Item");
		go.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
		go.AddComponent<UID>().id = uid;
		T item = go.AddComponent<T>();
		item.itemName = name;
		item.itemDescription = description;
		// Icon and sound names are built from the item name, e.g. icon_Gold Coins.
		item.itemIcon = Art("icon_" + name);
		item.interactSound = Clip("pickup_" + name, 0.3f);
		return item;
	}

	/// <summary>Templates of every item one can carry, in the inventory's manifest, so that saved and stored items come back by name.</summary>
	static void CarriedItemTemplates(Inventory inventory)
	{
		// Each CarriedItem call makes a fresh object, so these templates are separate from the
		// shelf items that WorldItems places, though they share names and UIDs.
		for (int i = 0; i < carriedItemNames.Length; i++)
			AddToManifest(inventory, CarriedItem(i));
	}

	public static void AddToManifest(Inventory inventory, Item item)
	{
		// The object is passed to MakePrefab first. The array is then resized by one and the item
		// stored in the new last slot, so the manifest keeps call order.
		Engine.MakePrefab(item.gameObject);
		System.Array.Resize(ref inventory.itemManifest, inventory.itemManifest.Length + 1);
		inventory.itemManifest[inventory.itemManifest.Length - 1] = item;
	}

	// ---- World: doors, keypad, drawers, levers, lights, quests, letters ----

	/// <summary>The world's objects in the strip x -8 to -2 of the room, doors in the wall line z = 10; in scene 10 only the carried items' templates.</summary>
	static GameObject World(int index)
	{
		// The templates are made before the early return, so scene 10 and the pages levels get
		// them too. Five of them have world copies made by WorldItem, which copy the template's
		// UID; the shovel (222) is only handed over by the workbench.
		ItemKey brassKey = WorldTemplate<ItemKey>("Brass Key", 200, "An old brass key.");
		Item shovel = WorldTemplate<Item>("Shovel", 222, "Good for digging.");
		Item lighter = WorldTemplate<Item>("Lighter", 211, "A cheap lighter.");
		Item dynamite = WorldTemplate<Item>("Dynamite", 213, "Handle with care.");
		Item brokenShovel = WorldTemplate<Item>("Broken Shovel", 221, "Its handle is snapped.");
		Item valveItem = WorldTemplate<Item>("Valve", 225, "A valve wheel.");
		// Key names in socket order. Each socket requires its name plus " Key", which matches the
		// carried keys Skull Key to Pillar Key.
		string[] keys = { "Skull", "Book", "Sun", "Pillar" };
		if (index == 10 || System.Array.IndexOf(pagesLevels, index) >= 0)
			return null;
		// World is a root at the origin, so local positions under it are also world positions.
		Transform w = Obj("World").transform;

		// Doors in the wall line, hinged on their west edge, with the keypad east of them
		Door levelDoor = WorldDoor("LevelDoor", w, 201, -7.45f);
		// The Great Hall's level door leads on to the vault level.
		levelDoor.loadLevelOnUse = index == 2 ? 9 : 2;
		// From any scene other than 2, the level door loads 2. It stays usable in the endgame.
		levelDoor.canBeUsedInEndgame = true;
		Door attic = WorldDoor("AtticDoor", w, 202, -6.35f);
		// The attic door loads 7 and asks for door transition 3.
		attic.loadLevelOnUse = 7;
		attic.loadLevelDoorTransition = 3;
		// Doors stand 1.1 apart, at x = -7.45, -6.35, -5.25, -4.15 and -3.05, with UIDs 201 to
		// 205. The plain door has no lock, key or level to load.
		WorldDoor("PlainDoor", w, 203, -5.25f);
		// The key door requires the brass key template itself; the world copy below shares its UID
		// 200.
		WorldDoor("KeyDoor", w, 204, -4.15f).needsKey = brassKey;
		Door codeDoor = WorldDoor("CodeDoor", w, 205, -3.05f);
		// The code door starts locked. The keypad, 0.75 east of it at x -2.3, holds the code and
		// the door it opens.
		codeDoor.locked = true;
		DoorCode keypad = WorldThing<DoorCode>("Keypad", w, 206, -2.3f, 1.3f, 9.75f, new Vector3(0.3f, 0.4f, 0.1f));
		keypad.doorCode = new[] { 1, 9, 8, 7 };
		keypad.useDoor = codeDoor;
		// In the tutorial level (13) the brass key clears the tutorial prompt and shows the inventory tutorial.
		ItemKey brass = WorldItem<ItemKey>("BrassKey", w, brassKey, -4.15f, 1, 6);
		brass.tutorialClearPrompt = brass.itemTutorialOnPickup = index == 13;

		// A drawer and a cabinet each holding an item, a lever with its trigger, a hanging light
		Drawer drawer = WorldThing<Drawer>("Drawer", w, 210, -7.4f, 0.8f, 7, new Vector3(0.8f, 0.3f, 0.6f));
		drawer.openAmount = new Vector3(-7, 0.8f, 7);
		// The lighter hangs under the drawer, 0.25 above its centre, so it moves with the drawer;
		// toggleItems lists it.
		drawer.toggleItems = new Item[] { WorldItem<Item>("Lighter", drawer.transform, lighter, 0, 0.25f, 0) };
		drawer.tutorialDisplayPickup = index == 13;
		WorldSounds(drawer, out drawer.openSound, out drawer.closeSound);
		DrawerSwing cabinet = WorldThing<DrawerSwing>("Cabinet", w, 212, -7.25f, 1.2f, 5.2f, new Vector3(0.05f, 0.6f, 0.6f));
		// The cabinet's box is shifted 0.3 along local z, so it spans z 5.2 to 5.8 from its pivot.
		// The dynamite at z 5.5 lies within that span but is parented to World, not to the
		// cabinet.
		cabinet.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0.3f);
		cabinet.openAmount = new Vector3(0, 90, 0);
		cabinet.toggleItems = new Item[] { WorldItem<Item>("Dynamite", w, dynamite, -7.45f, 1.2f, 5.5f) };
		WorldSounds(cabinet, out cabinet.openSound, out cabinet.closeSound);
		PullLever lever = WorldThing<PullLever>("Lever", w, 214, -2.5f, 1.2f, 5.5f, new Vector3(0.1f, 0.4f, 0.1f));
		// The lever turns -60 about z and can be pulled only once.
		lever.openAmount = new Vector3(0, 0, -60);
		lever.canOnlyBePulledOnce = true;
		WorldSounds(lever, out lever.openSound, out lever.closeSound);
		// The lever's text trigger has a UID but no collider, and detectCollision is off. It is
		// fired through the lever's activateOnUse instead of by walking into it.
		TriggerText leverText = Obj("LeverTrigger", w, true, "Trigger").AddComponent<TriggerText>();
		leverText.gameObject.AddComponent<UID>().id = 215;
		leverText.detectCollision = false;
		leverText.message = "Somewhere, a gate grinds open...";
		lever.activateOnUse = leverText;
		HangingLight hanging = WorldThing<HangingLight>("HangingLight", w, 216, -2.6f, 2.3f, 4, new Vector3(0.4f, 0.4f, 0.4f));
		hanging.lightSource = Make<Light>("HangingLightBulb", hanging.transform);
		// WorldThing's MeshRenderer serves as baseRenderer and gets the lit material; offMaterial
		// is a separate material.
		hanging.baseRenderer = hanging.GetComponent<MeshRenderer>();
		hanging.baseRenderer.material = Mat("lamp_on");
		hanging.offMaterial = Mat("lamp_off");

		// Letters: one bound to its scrapbook entry, one kept readable, the secret one shown by the endgame
		WorldLetter("Letter", w, 250, -7.4f, 2.5f, 1);
		// Letter (UID 250) unlocks entry 1 and Note (251) entry 2, both on page 0. Note stays in
		// the world after being added.
		WorldLetter("Note", w, 251, -2.6f, 2.5f, 2).removeAfterAddedToScrapbook = false;
		ReadLetter secret = WorldLetter("SecretLetter", w, 252, -7.4f, 1, -1);
		// The secret letter starts inactive, with entry -1 and so page -1. Its glow starts hidden
		// and its seal shown.
		secret.gameObject.SetActive(false);
		secret.isSecretLetter = true;
		secret.activateSecretLetter = Obj("SecretLetterGlow", w, false);
		secret.deactivateSecretLetter = Obj("SecretLetterSeal", w);

		// The shovel quest: the broken shovel, the workbench that mends it, the grave it digs
		WorldItem<Item>("BrokenShovel", w, brokenShovel, -2.6f, 0.9f, 1);
		// The grave (UID 220) holds a mound, which digging clears, and a hidden hole, which
		// digging reveals.
		InteractiveQuestDigGrave grave = WorldThing<InteractiveQuestDigGrave>("Grave", w, 220, -7.3f, 0.75f, -0.5f, new Vector3(1, 1.5f, 2));
		grave.clearOnDig = Obj("GraveMound", grave.transform);
		grave.revealItem = Obj("GraveHole", grave.transform, false);
		grave.digUpSound = Clip("grave_dig", 2);
		InteractiveQuestGardenWorkbench bench = WorldThing<InteractiveQuestGardenWorkbench>("Workbench", w, 223, -2.6f, 0.8f, -0.5f, new Vector3(0.8f, 1.6f, 1.2f));
		// The workbench hands over the shovel template (UID 222); no shovel lies in the world.
		bench.giveOnUse = shovel;
		bench.repairSound = Clip("workbench_repair", 2);

		// The explosive wall and the flooded valve room (the valve drains the water to a fixed local depth)
		InteractiveQuestExplosiveWall wall = WorldThing<InteractiveQuestExplosiveWall>("CrackedWall", w, 224, -7.9f, 1.2f, -2, new Vector3(0.2f, 2.4f, 1.6f));
		// The bricks start shown, while the planted dynamite, the explosion, the cinematic and the
		// light all start hidden.
		wall.wallToRemove = Obj("CrackedWallBricks", wall.transform);
		wall.dynamiteObject = Obj("PlantedDynamite", wall.transform, false);
		wall.fxExplosion = Obj("ExplosionFx", wall.transform, false);
		wall.cinematicObject = Obj("ExplosionCinematic", wall.transform, false);
		wall.explosionLight = Make<Light>("ExplosionLight", wall.transform, false).gameObject;
		wall.soundWick = Clip("dynamite_wick", 1);
		wall.soundExplosion = Clip("dynamite_explosion", 3);
		// The valve copy lies beside the pipe (UID 226) at x -2.2, z -3.5; the wheel on the pipe
		// starts hidden.
		WorldItem<Item>("Valve", w, valveItem, -2.6f, 0.9f, -2);
		InteractiveQuestValve valve = WorldThing<InteractiveQuestValve>("ValvePipe", w, 226, -2.2f, 1, -3.5f, new Vector3(0.2f, 0.6f, 0.6f));
		valve.valveObject = Obj("ValveWheel", valve.transform, false);
		valve.valveTurnSound = Clip("valve_turn", 1);
		// The basin is at (10.35, 4.31, -7.92) under World, and the water at (-13.95, -4.29, 4.42)
		// under the basin. With no rotation the offsets add, putting the water at (-3.6, 0.02,
		// -3.5).
		valve.waterDisplay = Place("FloodWater", Place("FloodBasin", w, 10.35f, 4.31f, -7.92f), -13.95f, -4.29f, 4.42f);
		// The barrier sits at (-3.6, 0.5, -4.3), just past the water along -z.
		valve.blockers = new[] { Place("FloodBarrier", w, -3.6f, 0.5f, -4.3f).gameObject };

		// The window to the garden and the endgame door
		WorldThing<InteractiveQuestWindowBreak>("BrokenWindow", w, 227, -7.9f, 1.5f, 4, new Vector3(0.1f, 1, 1.2f)).loadLevel = 5;
		// The window (UID 227) loads level 5. The endgame door, UID 244, sits on the west wall at
		// z -3.5.
		WorldThing<InteractiveEndgameDoor>("EndgameDoor", w, 244, -7.9f, 1.1f, -3.5f, new Vector3(0.1f, 2.2f, 1));

		// The vault: four key sockets on the west side, the four keys on the middle line
		GameObject falseVault = Obj("FalseVaultEntrance", w);
		// The false entrance starts shown and the real one hidden, and every socket gets both.
		GameObject vault = Obj("VaultEntrance", w, false);
		InteractiveQuestKeyPlacement[] sockets = new InteractiveQuestKeyPlacement[4];
		for (int i = 0; i < 4; i++)
		{
			// Sockets run down the west wall at x -7.9 with z = -5 - 0.8 × i, that is -5, -5.8,
			// -6.6 and -7.4, and UIDs 230 to 233.
			InteractiveQuestKeyPlacement s = sockets[i] = WorldThing<InteractiveQuestKeyPlacement>(keys[i] + "Socket", w, 230 + i, -7.9f, 1.3f, -5 - 0.8f * i, new Vector3(0.1f, 0.3f, 0.3f));
			s.requiredKey = keys[i] + " Key";
			s.activatedObject = Obj(keys[i] + "SocketKey", s.transform, false);
			s.hologramObject = Obj(keys[i] + "SocketHologram", s.transform);
			s.placementSound = Clip("socket_place", 1);
			// All four sockets share one array, which is full once the loop ends, so each socket
			// can reach the others.
			s.allPlacements = sockets;
			s.vaultEntrance = vault;
			s.falseVaultEntrance = falseVault;
			// Each socket unlocks an entry on scrapbook page 7, numbered by its own index i.
			s.unlockScrapbookPage = 7;
			s.unlockScrapbookObject = i;
		}

		// Four swords on the east side; turned to 180, 0, 0, 180 they sink the bookcase
		QuestSwordBookcase bookcase = Make<QuestSwordBookcase>("Bookcase", w);
		bookcase.transform.position = new Vector3(-2.2f, 1, -7.6f);
		bookcase.audioSource = bookcase.gameObject.AddComponent<AudioSource>();
		bookcase.activationSound = Clip("bookcase_sink", 2);
		bookcase.activateObject = Obj("SecretPassage", w, false);
		bookcase.activateAdditional = new GameObject[0];
		bookcase.swordSequence = new InteractiveQuestTurnSword[4];
		// Start angles for swords 1 to 4 in order; sword 3 already starts at 0.
		float[] startAngles = { 90, 270, 0, 90 };
		for (int i = 0; i < 4; i++)
		{
			// Swords stand at x -2.2 with z = -5 - 0.6 × i, that is -5, -5.6, -6.2 and -6.8, and
			// UIDs 240 to 243. They are listed in that order in swordSequence.
			InteractiveQuestTurnSword sword = bookcase.swordSequence[i] = WorldThing<InteractiveQuestTurnSword>("Sword" + (i + 1), w, 240 + i, -2.2f, 1.3f, -5 - 0.6f * i, new Vector3(0.1f, 0.5f, 0.2f));
			sword.turnObject = Obj("Sword" + (i + 1) + "Blade", sword.transform).transform;
			// The start angle is set on the blade child, about local z, not on the sword's box.
			sword.turnObject.localEulerAngles = new Vector3(0, 0, startAngles[i]);
			sword.mainBookcase = bookcase;
		}
		return secret.gameObject;
	}

	/// <summary>A touchable object with its box, renderer, UID and sound source, tagged Interactive.</summary>
	static T WorldThing<T>(string name, Transform parent, int uid, float x, float y, float z, Vector3 size) where T : Interactive, new()
	{
		GameObject go = Obj(name, parent, true, "Interactive");
		// Position is local to the parent, which is why doors under their frames pass 0, 0, 0.
		go.transform.localPosition = new Vector3(x, y, z);
		go.AddComponent<BoxCollider>().size = size;
		MeshRenderer mesh = go.AddComponent<MeshRenderer>();
		go.AddComponent<UID>().id = uid;
		T thing = go.AddComponent<T>();
		thing.audioSource = go.AddComponent<AudioSource>();
		// baseMaterial holds the renderer itself, not a material.
		thing.baseMaterial = mesh;
		thing.additionalMaterials = new Renderer[0];
		// The touch clip is named after the object, e.g. Grave_touch.
		thing.interactSound = Clip(name + "_touch", 0.3f);
		return thing;
	}

	static void WorldSounds(Interactive thing, out AudioClip open, out AudioClip close)
	{
		// Names follow the object name, e.g. Drawer_open and Drawer_close, and each call makes new
		// clips.
		open = Clip(thing.name + "_open", 0.5f);
		close = Clip(thing.name + "_close", 0.5f);
	}

	/// <summary>A door in the wall line: its frame turns the door's local z up, so the scripts' z swing turns it about its hinge.</summary>
	static Door WorldDoor(string name, Transform parent, int uid, float x)
	{
		Transform frame = Obj(name + "Frame", parent).transform;
		// The frame stands 0.45 west of the given x, at z 9.8, tipped -90 about x. For LevelDoor's
		// x of -7.45, the hinge is therefore at -7.9.
		frame.localPosition = new Vector3(x - 0.45f, 0, 9.8f);
		frame.localEulerAngles = new Vector3(-90, 0, 0);
		Door door = WorldThing<Door>(name, frame, uid, 0, 0, 0, new Vector3(0.9f, 0.1f, 2.2f));
		// The door's own rotation is cleared. Its 0.9 by 0.1 by 2.2 box is shifted by half its
		// width and half its length, so it runs outward from the hinge and up from the floor.
		door.transform.localEulerAngles = Vector3.zero;
		door.GetComponent<BoxCollider>().center = new Vector3(0.45f, 0, 1.1f);
		// The door opens -90 and takes 10 health.
		door.openAmount = -90;
		door.doorHealth = 10;
		WorldSounds(door, out door.openSound, out door.closeSound);
		door.lockedSound = Clip("door_locked", 0.5f);
		door.soundDoorUnlock = Clip("door_unlock", 1);
		door.soundDoorHit = new[] { Clip("door_hit_1", 0.5f), Clip("door_hit_2", 0.5f) };
		// Three renderers: the intact one and two damaged stages. The two damaged stages are
		// disabled at the start.
		door.doorRenderers = new MeshRenderer[] { door.GetComponent<MeshRenderer>(), Make<MeshRenderer>("Damaged", door.transform), Make<MeshRenderer>("Wrecked", door.transform) };
		door.doorRenderers[1].enabled = door.doorRenderers[2].enabled = false;
		door.fxOnDoorDamage = Make<ParticleSystem>("Splinters", door.transform);
		// The debris object is made a prefab, and the door holds its transform. Its spawn point is
		// the door's middle, (0.45, 0, 1.1) locally.
		door.fxDestroyedDoor = Engine.MakePrefab(Obj("DoorDebris")).transform;
		door.fxDestroyedDoorSpawn = Place("DebrisSpawn", door.transform, 0.45f, 0, 1.1f);
		door.doorDamageSource = Source("DoorDamage", door.transform, Clip("door_damage_loop", 2), 0);
		return door;
	}

	/// <summary>A carried item as it lies in the level, with its template's fields.</summary>
	static T WorldItem<T>(string name, Transform parent, Item template, float x, float y, float z) where T : Item, new()
	{
		GameObject go = Obj(name, parent, true, "Item");
		go.transform.localPosition = new Vector3(x, y, z);
		go.AddComponent<BoxCollider>().size = new Vector3(0.25f, 0.25f, 0.25f);
		go.AddComponent<MeshRenderer>();
		// The world copy takes the template's UID, so a picked-up copy and its template share one
		// id.
		go.AddComponent<UID>().id = template.GetComponent<UID>().id;
		T item = go.AddComponent<T>();
		item.itemName = template.itemName;
		item.itemDescription = template.itemDescription;
		item.itemIcon = template.itemIcon;
		item.interactSound = template.interactSound;
		// Unlike the template's, the world copy's box is a smaller 0.25 cube, and canBeUsed is
		// off.
		item.canBeUsed = false;
		return item;
	}

	/// <summary>An item template (a prefab), added to the inventory's manifest of the rig this scene makes.</summary>
	static T WorldTemplate<T>(string itemName, int uid, string description) where T : Item, new()
	{
		GameObject go = Obj(itemName + " Template");
		go.AddComponent<UID>().id = uid;
		T item = go.AddComponent<T>();
		item.itemName = itemName;
		item.itemDescription = description;
		// Icon names are the item name in lower case with spaces turned to underscores, so Broken
		// Shovel gives broken_shovel.
		item.itemIcon = Art(itemName.ToLower().Replace(' ', '_'));
		item.interactSound = Clip("pickup", 0.3f);
		item.canBeUsed = false;
		// Takes the last Inventory found, so the rig must exist first. With none found, the index
		// is -1 and this throws IndexOutOfRangeException.
		Inventory[] all = Object.FindObjectsOfType<Inventory>();
		AddToManifest(all[all.Length - 1], item);
		return item;
	}

	/// <summary>A letter on a desk, bound to an entry of the first scrapbook page (-1: none).</summary>
	static ReadLetter WorldLetter(string name, Transform parent, int uid, float x, float z, int entry)
	{
		// Letters lie at y 0.9 as thin 0.3 by 0.4 boxes.
		ReadLetter letter = WorldThing<ReadLetter>(name, parent, uid, x, 0.9f, z, new Vector3(0.3f, 0.05f, 0.4f));
		// The art name is the object name in lower case, e.g. secretletter.
		letter.showLetter = Art(name.ToLower());
		// Entry -1 gives page -1 as well; any other entry is on page 0.
		letter.unlockScrapbookPage = entry == -1 ? -1 : 0;
		letter.unlockScrapbookObject = entry;
		return letter;
	}

	// ---- Closet, tablet, triggers, radio, pages mode and cutscenes ----

	// ---- Closet, tablet, saving, triggers and radio ----

	/// <summary>Behind the spawn (z -18 to -10): the save point, the security cameras (not in the tutorial), a row of each kind of trigger, and in the vault level the vault. The closet is the level's own.</summary>
	static void StoryObjects(int index)
	{
		// Takes the first LevelController found; Level has made exactly one by the time this runs.
		LevelController level = Object.FindObjectsOfType<LevelController>()[0];
		Transform root = Obj("Story").transform;

		// The save point stands at (0, 1, -16), 16 behind the spawn. Its touch sound replaces
		// WorldThing's default.
		InteractiveSaveGame save = WorldThing<InteractiveSaveGame>("SavePoint", root, 420, 0, 1, -16, new Vector3(0.8f, 1, 0.5f));
		save.interactSound = Clip("save_touch", 0.5f);

		// The tutorial level (13) keeps the empty camera list LevelManagers set. Other levels get
		// two cameras: the cellar one is disabled in scene 2 and broken elsewhere.
		if (index != 13)
			Object.FindObjectsOfType<SecurityController>()[0].cameras = new[]
			{
				StoryCamera("SecurityCameraHall", root, "HALL", SecurityCamera.CameraState.Active, new Vector3(-16, 3, -17.5f), true),
				StoryCamera("SecurityCameraCellar", root, "CELLAR", index == 2 ? SecurityCamera.CameraState.Disabled : SecurityCamera.CameraState.Broken, new Vector3(16, 3, -17.5f), false)
			};

		// The first row, at z -12.5, is walked into from the spawn's side.
		TriggerText text = StoryTrigger<TriggerText>("TriggerText", root, 401, -15, -12.5f);
		// The first row's triggers are 3 apart along x, at -15, -12, -9, -6, -3, 3, 6 and 9,
		// skipping 0 on the spawn's line. Their UIDs are 401 to 408.
		text.message = "Something moved behind the wall...";
		TriggerTutorialSetText tutorial = StoryTrigger<TriggerTutorialSetText>("TriggerTutorialInteract", root, 402, -12, -12.5f);
		tutorial.setText = "Tap an object to use it...";
		tutorial.prompt = UiController.TutorialPrompt.Interact;
		StoryTrigger<TriggerTutorialClear>("TriggerTutorialClear", root, 403, -9, -12.5f);
		TriggerSting sting = StoryTrigger<TriggerSting>("TriggerSting", root, 404, -6, -12.5f);
		sting.audioSource = sting.gameObject.AddComponent<AudioSource>();
		// The scare object is hidden at (-6, 1, -17), and holdTime is 0.6.
		sting.scareSound = Clip("sting_scare", 1.5f);
		sting.scareObject = Obj("StingScare", root, false);
		sting.scareObject.transform.position = new Vector3(-6, 1, -17);
		sting.holdTime = 0.6f;
		TriggerTurnOnHousePower power = StoryTrigger<TriggerTurnOnHousePower>("TriggerHousePower", root, 405, -3, -12.5f);
		power.audioSource = power.gameObject.AddComponent<AudioSource>();
		power.soundActivate = Clip("power_on", 2);
		// Both house lights start inactive.
		power.lightUpHouse = new[] { Make<Light>("HouseLight0", root, false).gameObject, Make<Light>("HouseLight1", root, false).gameObject };
		TriggerRadioTalk radio = StoryTrigger<TriggerRadioTalk>("TriggerRadioTalk", root, 406, 3, -12.5f);
		radio.talkIndex = 5;
		radio.unlockScrapbookPage = 0;
		radio.unlockScrapbookObject = 2;
		// Only level 5 unlocks the achievement.
		radio.unlockBreakingAndEnteringAchievement = index == 5;
		TriggerDreamSequence dream = StoryTrigger<TriggerDreamSequence>("TriggerDream", root, 407, 6, -12.5f);
		dream.talkIndex = 6;
		dream.activateSound = Clip("dream_start", 1);
		dream.endSound = Clip("dream_end", 1);
		dream.sequence = Obj("DreamSequence", root, false);
		// The dream wall is a plain solid collider, 2 by 2 by 0.2, at (6, 1, -17.5). It is the one
		// object the dream removes.
		BoxCollider wall = Make<BoxCollider>("DreamWall", root);
		wall.transform.position = new Vector3(6, 1, -17.5f);
		wall.size = new Vector3(2, 2, 0.2f);
		dream.dreamWallsToRemove = new[] { wall.gameObject };
		// Only the dream level (11) loads a level when the dream ends.
		dream.loadLevelOnEnd = index == 11;
		TriggerUnlockScrapbook scrapbook = StoryTrigger<TriggerUnlockScrapbook>("TriggerUnlockScrapbook", root, 408, 9, -12.5f);
		scrapbook.unlockScrapbookPage = 0;
		scrapbook.unlockScrapbookObject = 3;

		// The second row, at z -16, beside the save point.
		StoryTrigger<TriggerSaveGame>("TriggerSaveGame", root, 409, -15, -16);
		// UIDs 409 and 410 continue the numbering of the first row.
		StoryTrigger<TriggerStorageTutorial>("TriggerStorageTutorial", root, 410, -12, -16);
		// Zone gets no tag here. The revealed object starts hidden, and the zone is flagged to be
		// destroyed afterwards.
		ActivateOnCollide collide = Zone("ActivateOnCollide", root, -9, -16).AddComponent<ActivateOnCollide>();
		collide.activateOnHit = new[] { Obj("CollideReveal", root, false) };
		collide.destroyPost = true;
		// The endgame figure stands hidden at (-6, 0, -17.5), behind its zone.
		EndgameWailer endgame = Zone("EndgameWailerZone", root, -6, -16).AddComponent<EndgameWailer>();
		endgame.wailerObject = Obj("EndgameWailerFigure", root, false);
		endgame.wailerObject.transform.position = new Vector3(-6, 0, -17.5f);

		// Only a level named Vault, which is index 9, gets the vault.
		if (level.levelName == "Vault")
			Vault(level, root);
	}

	/// <summary>Along x 15: the vault's opening trigger, its outer and inner zones, its lock, and its door.</summary>
	static void Vault(LevelController level, Transform root)
	{
		level.isVaultLevel = true;
		TriggerOpenVault vault = StoryTrigger<TriggerOpenVault>("TriggerOpenVault", root, 430, 15, -11);
		// The vault door is nested in a frame at (15, 1, -14), with targetPos (2, 0, 0) and a
		// straight curve from 0 to 1.
		vault.mainDoor = Place("VaultDoor", Place("VaultFrame", root, 15, 1, -14), 0, 0, 0);
		vault.targetPos = new Vector3(2, 0, 0);
		vault.movementCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		vault.movementSound = Source("VaultMovement", root, Clip("vault_grind", 2.5f));
		vault.activateOnStart = new[] { Obj("VaultAlarm", root, false) };
		vault.activateOnExit = new[] { Obj("VaultRubble", root, false) };
		// Going toward -z from the trigger at z -11: the out zone at -13, the in zone at -15, and
		// the lock trigger at -17, which is handed the vault trigger.
		Zone("VaultZoneOut", root, 15, -13).AddComponent<TriggerSetInVault>().setTo = false;
		Zone("VaultZoneIn", root, 15, -15).AddComponent<TriggerSetInVault>().setTo = true;
		StoryTrigger<TriggerLockVault>("TriggerLockVault", root, 431, 15, -17).vault = vault;
	}

	/// <summary>A camera on the wall looking into the room: its view (off until chosen), sweep and sound.</summary>
	static SecurityCamera StoryCamera(string name, Transform parent, string cameraName, SecurityCamera.CameraState state, Vector3 position, bool fog)
	{
		GameObject go = Obj(name, parent);
		// The position is a world value, not a local one.
		go.transform.position = position;
		SecurityCamera c = go.AddComponent<SecurityCamera>();
		c.cameraName = cameraName;
		c.state = state;
		c.useFog = fog;
		c.additionalMaterials = new Renderer[0];
		c.audioSource = go.AddComponent<AudioSource>();
		c.audioSource.clip = Clip("camera_hum", 2);
		c.anim = go.AddComponent<Animation>();
		c.anim.clip = new AnimationClip { name = "camera_sweep" };
		c.soundCameraTurn = Clip("camera_turn", 1);
		// The halo is a child at the camera's origin carrying its own MeshRenderer.
		c.haloRenderer = Place(name + "Halo", go.transform, 0, 0, 0).gameObject;
		c.haloRenderer.AddComponent<MeshRenderer>();
		c.cam = Place(name + "View", go.transform, 0, 0, 0).gameObject.AddComponent<Camera>();
		// The view camera and its listener start disabled, which leaves the player's camera and
		// listener as the only enabled ones.
		c.cam.enabled = false;
		c.cam.gameObject.AddComponent<AudioListener>().enabled = false;
		return c;
	}

	/// <summary>A zone the player walks into: a trigger box two wide, knee to head high, thin along z.</summary>
	static GameObject Zone(string name, Transform parent, float x, float z, string tag = null)
	{
		GameObject go = Obj(name, parent, true, tag);
		// Setting the world position means the parent's placement does not shift the zone.
		go.transform.position = new Vector3(x, 1, z);
		BoxCollider box = go.AddComponent<BoxCollider>();
		// The box is 2 by 2 by 0.6, centred at y 1, so a zone at x -15 covers x -16 to -14 and y 0
		// to 2.
		box.size = new Vector3(2, 2, 0.6f);
		box.isTrigger = true;
		return go;
	}

	static T StoryTrigger<T>(string name, Transform parent, int uid, float x, float z) where T : Trigger, new()
	{
		// The zone is tagged Trigger and given its UID, and the trigger script is added last,
		// after the collider exists.
		GameObject go = Zone(name, parent, x, z, "Trigger");
		go.AddComponent<UID>().id = uid;
		return go.AddComponent<T>();
	}

	// ---- Helpers shared by every scene ----

	public static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent);
		if (tag != null)
			go.tag = tag;
		// Active state is set last, after parent and tag, so an inactive object is switched off
		// only once it is in place.
		go.SetActive(active);
		return go;
	}

	public static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		// Components on objects made inactive are added while the object is already inactive.
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>A UI object: its RectTransform gives its screen rectangle, centred at (x, y) from the lower left.</summary>
	public static GameObject UiObj(string name, Transform parent, bool active = true, float x = 0, float y = 0, float width = 0, float height = 0)
	{
		// The RectTransform is requested at construction, so the cast below holds. With zero
		// defaults, the rectangle is empty and sits at the parent's anchor.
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
		// Text defaults to empty, and Show skips labels with empty text.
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
		// The button owns its Image and holds it as b.image; RigUi sets sprites through it.
		b.image = go.AddComponent<Image>();
		return b;
	}

	/// <summary>
	/// Each call makes a new asset, so two calls with one name give two distinct objects, e.g.
	/// separate HorrorPostProcess materials for the gameplay rig and the ending camera.
	/// </summary>
	public static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }
	public static Sprite Art(string name) { return new Sprite { name = name }; }
	public static Material Mat(string name) { return new Material { name = name }; }

	// ---- Pages mode, transitions, cutscenes and effects ----

	static readonly int[] pagesLevels = { 19, 21, 22, 23 };

	/// <summary>A level's part east of the room's middle: the pages in a pages level; else the endgame, the in-game cutscene and, in 13, the intro.</summary>
	static void Presentation(int index, GameObject secretLetter)
	{
		if (System.Array.IndexOf(pagesLevels, index) >= 0)
		{
			// A pages level's save state doesn't start, so it doesn't take the player off to the story's save.
			foreach (SaveState save in Object.FindObjectsOfType<SaveState>())
				save.enabled = false;
			// Pages levels get no endgame, cutscene or intro.
			Pages();
			return;
		}
		// EndgameObjects receives the secret letter from World. IngameCutscene follows, and Intro
		// too in scene 13.
		EndgameObjects(secretLetter);
		IngameCutscene();
		if (index == 13)
			Intro();
	}

	/// <summary>Eight pages by the east wall, one every 2 units from z 12, each 1.5 right of a walk up x 22; and the hint that fades away.</summary>
	static void Pages()
	{
		// The two clips are made once and shared by all eight pages.
		AudioClip touch = Clip("page_touch", 0.3f), found = Clip("page_found", 1);
		for (int i = 0; i < 8; i++)
		{
			GameObject go = Obj("Page" + (i + 1), null, true, "Item");
			// Page i+1 sits at (23.5, 1.4, 12 + 2i), so page 1 is at z 12 and page 8 at 26; the
			// UIDs run 601 to 608.
			go.transform.position = new Vector3(23.5f, 1.4f, 12 + 2 * i);
			go.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.6f, 0.4f);
			go.AddComponent<UID>().id = 601 + i;
			ItemPage page = go.AddComponent<ItemPage>();
			page.itemName = "Page";
			page.addToInventory = false;
			page.interactSound = touch;
			page.useSound = found;
		}
		// The hint's picture and its text both have raycastTarget off, so the banner at (960, 900)
		// never takes a tap. UiFadeOutTimed is handed the image.
		Image hint = Picture("PagesHint", UiObj("PagesCanvas", null).transform, true, 960, 900, 900, 120);
		hint.raycastTarget = false;
		hint.gameObject.AddComponent<UiFadeOutTimed>().element = hint;
		Label("PagesHintText", hint.transform, "FIND THE 8 PAGES").raycastTarget = false;
	}

	/// <summary>The new game's opening in 13: lying by the gate, which opens at 15 s, and the first lines as subtitles.</summary>
	static void Intro()
	{
		CutsceneIntro intro = Make<CutsceneIntro>("CutsceneIntro");
		intro.source = Source("IntroAudio", intro.transform);
		intro.startClip = Clip("intro_lying", 15);
		intro.endClip = Clip("intro_gate", 6);
		intro.getUpSource = Source("GetUpAudio", intro.transform, Clip("get_up", 2));
		intro.enterMusicSource = Source("EnterMusic", intro.transform, Clip("enter_music", 30));
		intro.gateSource = Source("GateAudio", intro.transform, Clip("gate_open", 3));
		intro.gate = Obj("Gate");
		// The gate is a bare object 8 ahead of the spawn.
		intro.gate.transform.position = new Vector3(0, 0, 8);

		CutsceneDialogue talk = Make<CutsceneDialogue>("IntroDialogue");
		talk.speakSource = talk.gameObject.AddComponent<AudioSource>();
		// The subtitle label sits on its own root canvas, with raycasting off so it takes no taps.
		talk.uiText = Label("Subtitle", UiObj("CutsceneCanvas", null).transform);
		talk.uiText.raycastTarget = false;
		// Dialogue starts after 2 s. Line one is 2.5 s followed by a 1 s pause, and line two is 3
		// s with no pause.
		talk.startDelay = 2;
		talk.chunks = new[]
		{
			new CutsceneDialogue.CutsceneDialogueChunk { text = "Where... where am I?", dialogueSound = Clip("intro_line_1", 2.5f), postDelay = 1 },
			new CutsceneDialogue.CutsceneDialogueChunk { text = "I don't remember coming here.", dialogueSound = Clip("intro_line_2", 3), postDelay = 0 }
		};
	}

	/// <summary>A far corner's trigger (x 25, z -22) starts a 5 s camera cutscene that then removes itself and gives control back.</summary>
	static void IngameCutscene()
	{
		// A trigger box, 4 by 2 by 2, at (25, 1, -22).
		BoxCollider zone = Make<BoxCollider>("CutsceneTrigger");
		zone.transform.position = new Vector3(25, 1, -22);
		zone.size = new Vector3(4, 2, 2);
		zone.isTrigger = true;
		CutsceneIngame cut = Make<CutsceneIngame>("CutsceneIngame", null, false);
		// The cutscene object is at the origin, so its camera point lands at world (25, 2.5, -26),
		// 4 past the trigger toward -z.
		cut.cameraTransform = Place("CutsceneCameraPoint", cut.transform, 25, 2.5f, -26);
		// DestorySelf's countdown is set to 5.
		cut.gameObject.AddComponent<DestorySelf>().mCountDown = 5;
		ActivateOnCollide activate = zone.gameObject.AddComponent<ActivateOnCollide>();
		activate.activateOnHit = new[] { cut.gameObject };
		// The trigger activates the cutscene and is flagged to be destroyed afterwards.
		activate.destroyPost = true;
	}

	/// <summary>The endgame: its actors, a red light by the east wall, show in the endgame; the secret letter once all four keys are found.</summary>
	static void EndgameObjects(GameObject secretLetter)
	{
		Endgame endgame = Make<Endgame>("Endgame");
		// The actors group is inactive, and the light at (27, 3, -6) under it with it.
		GameObject actors = Obj("EndgameActors", endgame.transform, false);
		Make<Light>("EndgameLight", actors.transform).transform.position = new Vector3(27, 3, -6);
		endgame.endgameActors = new[] { actors };
		endgame.secretLetter = secretLetter;
	}

	/// <summary>Scene 14, the ending: the rig goes, the camera and figure play, the wailer shows at 12 s, a gunshot flashes at 21.6 s, and the fortune goes to the report.</summary>
	static void EndingScene()
	{
		// The ending builds the rig and managers for index 14 but no world, room, floor or story
		// objects. Its LevelController is made directly, with one spawn point.
		PlayerRig(14);
		LevelManagers(14);
		LevelController level = Make<LevelController>("LevelController");
		level.spawnPoints = new[] { Place("SpawnPoint0", level.transform, 0, 1, 0) };

		GameObject cam = Obj("EndingCamera");
		// The ending camera stands at (0, 1.7, -4), the same eye height as the rig's camera.
		cam.transform.position = new Vector3(0, 1.7f, -4);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		CameraRenderPostProcess post = cam.AddComponent<CameraRenderPostProcess>();
		post.horrorMaterial = Mat("HorrorPostProcess");
		post.dreamMaterial = Mat("DreamPostProcess");
		Animation camera = cam.AddComponent<Animation>();
		camera.clip = new AnimationClip { name = "ending_camera" };
		Animation figure = Make<Animation>("EndingFigure");
		figure.clip = new AnimationClip { name = "ending_figure" };

		CutsceneEnding ending = Make<CutsceneEnding>("Ending");
		// The camera and figure animations are listed together. The 24 s score is both the
		// cutscene's source and the level's fade source.
		ending.anims = new[] { camera, figure };
		ending.source = Source("EndingAudio", ending.transform, Clip("ending_score", 24));
		level.fadeSources = new[] { ending.source };
		// The gunshot light starts hidden.
		ending.gunshot = Obj("GunshotFlash", ending.transform, false);
		ending.gunshot.AddComponent<Light>();
		WailerEnding wailer = Make<WailerEnding>("EndingWailerTimer");
		// After 12 s, the ending wailer, hidden at the start, is the object handed over.
		wailer.timeToWait = 12;
		wailer.wailer = Obj("EndingWailer", null, false);

		CutsceneTransition exit = Picture("EndingFade", UiObj("EndingCanvas", null).transform, true, 960, 540, 1920, 1080).gameObject.AddComponent<CutsceneTransition>();
		exit.fadeImage = exit.GetComponent<Image>();
		exit.fadeImage.color = Color.black;
		// endTime 25 is one past the 24 s score. At that point the transition loads 20, the report
		// scene, with score index 0.
		exit.endTime = 25;
		exit.sceneToLoad = 20;
		exit.scoreControllerSetIndex = 0;
		exit.fadeSources = new[] { ending.source };
	}

	/// <summary>Scene 25, the title card no script loads (the menu loads 13 itself): it fades in from black and loads 13 after 1.5 s.</summary>
	static void IntroCardScene()
	{
		Transform canvas = UiObj("IntroCanvas", null).transform;
		// IntroCutscene sits on the canvas root. Both labels are active from the start, under a
		// full-screen black image that UiFadeIn is handed.
		IntroCutscene card = canvas.gameObject.AddComponent<IntroCutscene>();
		card.text1 = Label("IntroText1", canvas, "HEADPHONES RECOMMENDED");
		card.text2 = Label("IntroText2", canvas, "PLAY IN THE DARK");
		Image fade = Picture("IntroFade", canvas, true, 960, 540, 1920, 1080);
		fade.color = Color.black;
		fade.gameObject.AddComponent<UiFadeIn>().useImage = fade;
	}
}
