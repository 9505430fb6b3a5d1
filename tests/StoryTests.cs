/*
 * Plays story levels through Host and checks closets, the security tablet, saving and continuing,
 * trigger zones, the vault and radio talk. The checks read UI text, audio clips, objects and the
 * JSON story save. Helpers place the player and walk into zones, read the save from dataFolder,
 * and relaunch at scene 0 to continue from it. Continue keeps the same data folder, so a test that
 * saves and then continues sees exactly what it wrote.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The closet, the security tablet, saving and continuing, the level's triggers and the radio.</summary>
public class StoryTests : GameTest
{
	/// <summary>Stands the player just on the spawn's side of the zone at (x, z) and walks in.</summary>
	static void WalkInto(float x, float z)
	{
		// The player starts 1.2 units past the zone on +z, e.g. (-15, -11.3) for the zone at (-15,
		// -12.5). From there, 0.4 s of forward walking at heading 180 crosses it.
		Place(x, z + 1.2f, 180);
		Host.Wait(0.1f);
		Host.Walk(0, 1, 0.4f);
	}

	/// <summary>Starts the game in that level and waits out its fade-in.</summary>
	void Begin(int level)
	{
		Start(level);
		Host.Wait(3);
	}

	/// <summary>
	/// Used for both shown and hidden checks, since a hidden object is not returned by Host.Find.
	/// </summary>
	static bool Shown(string name) { return Host.Find(name) != null; }

	string SaveFile { get { return Path.Combine(dataFolder, "gamesave.dat"); } }

	/// <summary>
	/// Parses the current story save; File.ReadAllText throws if none has been written.
	/// </summary>
	SaveState.GameData Saved() { return JsonUtility.FromJson<SaveState.GameData>(File.ReadAllText(SaveFile)); }

	/// <summary>Opens the app again on the same data and continues from the menu.</summary>
	void Continue()
	{
		// Relaunches at the menu scene; StartGame then loads whatever the save names, and 4 s
		// covers the fade.
		Start(0);
		Host.Wait(0.1f);
		Host.Press("MainMenu", "StartGame");
		Host.Wait(4);
	}

	[Fact]
	public void TheClosetHidesThePlayerUntilTheLeaveButton()
	{
		Begin(1);
		Place(-25.3f, 22.5f);
		// Kept to read the closet's audio sources once the player is inside.
		InteractiveCloset closet = Host.Find("Closet").GetComponent<InteractiveCloset>();
		Host.Tap("Closet");
		Assert.False(Shown("Controls"));
		// A wailer shock of 0.6 is expected to appear as the breathing volume, to 2 decimals, 2.3
		// s after entering.
		AiController.ai.wailer.playerShockFromWailer = 0.6f;
		Host.Wait(2.3f);
		// The leave button is still hidden at 2.3 s and shown by 2.6 s. Walking meanwhile leaves
		// the player at PlayerPosEnter.
		Assert.False(Shown("ClosetLeaveButton"));
		Assert.True(Vector3.Distance(Player.cameraTransform.position, Host.Find("ClosetCamera").transform.position) < 0.05f);
		Assert.Equal(0.6f, closet.breathingSource.volume, 2);
		Host.Walk(0, 1, 0.5f);
		Assert.True(Vector3.Distance(Player.transform.position, Host.Find("PlayerPosEnter").transform.position) < 0.2f);

		Host.Wait(0.3f);
		Assert.True(Shown("ClosetLeaveButton"));
		Host.Press("Player", "LeaveCloset");
		Assert.False(Shown("ClosetLeaveButton"));
		// After leaving, controls return between 1.45 and 1.55 s and breathing is silenced. The
		// player stands at PlayerPosExit, where forward walking lowers z.
		Host.Wait(1.45f);
		Assert.False(Shown("Controls"));
		Host.Wait(0.1f);
		Assert.True(Shown("Controls"));
		Assert.Equal(0, closet.breathingSource.volume);
		Assert.True(Vector3.Distance(Player.transform.position, Host.Find("PlayerPosExit").transform.position) < 0.2f);
		Host.Walk(0, 1, 0.5f);
		Assert.True(Player.transform.position.z < 22.5f);
		// The first clip on the closet's source is skipped; the rest must be exactly the open
		// sound, then the close sound.
		Assert.Equal(new[] { "closet_open", "closet_close" }, closet.audioSource.played.Skip(1).Select(c => c.name));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AGrabBreaksTheClosetOpen()
	{
		Begin(1);
		Place(-25.3f, 22.5f);
		Host.Tap("Closet");
		Host.Wait(3);
		// Woken a unit from the closet with interest 10, the wailer grabs within 0.2 s. The closet
		// plays break-open once with its smash effect and sound, and no leave button appears.
		AiController.ai.wailer.transform.position = new Vector3(-25, 0, 23.5f);
		AiController.ai.ActivateWailer();
		AiController.ai.wailer.interestInPlayer = 10;
		Host.Wait(0.2f);
		InteractiveCloset closet = Host.Find("Closet").GetComponent<InteractiveCloset>();
		Assert.True(Player.beingGrabbedByWailer);
		Assert.Equal("breakopen", closet.anim.lastPlayed);
		Assert.Equal(1, closet.smashFx.playCount);
		Assert.Equal("closet_smash", closet.audioSource.played.Last().name);
		Assert.False(Shown("ClosetLeaveButton"));
	}

	[Fact]
	public void TheTabletShowsTheLevelsCamerasAndGivesTheViewBack()
	{
		Begin(13);
		// In level 13 the tablet does nothing: no flag, tablet model or panel after a second.
		Host.Press("UI", "ToggleSecurity");
		Host.Wait(1);
		Assert.False(UiController.ui.securityUp || Shown("HudTablet") || Shown("SecurityTabletPanel"));

		Player.LoadLevel(1, 0, 1);
		Host.Wait(3);
		// In level 1 the tablet model appears at once and the panel between 0.6 and 0.7 s. The
		// panel lists exactly two cameras with the first active, and hides the player camera and
		// joystick.
		Host.Press("UI", "ToggleSecurity");
		Assert.True(Shown("HudTablet"));
		Host.Wait(0.6f);
		Assert.False(Shown("SecurityTabletPanel"));
		Host.Wait(0.1f);
		string screen = Host.Show();
		Assert.Contains("CameraName0: HALL", screen);
		Assert.Contains("CameraName1: CELLAR", screen);
		Assert.Contains("CurrentCameraName: HALL - ACTIVE", screen);
		Assert.False(Shown("CameraButton2") || Shown("PlayerCamera") || Shown("Joystick"));
		Camera hall = Host.Find("SecurityCameraHallView").GetComponent<Camera>();
		Camera cellar = Host.Find("SecurityCameraCellarView").GetComponent<Camera>();
		Assert.True(hall.enabled && hall.GetComponent<AudioListener>().enabled && RenderSettings.fog);

		// Choosing camera 1 moves rendering and the audio listener to the cellar view and turns
		// fog off. The blip lands within 0.01 of (10, -93.75).
		Host.Press("SecurityTablet", "SecurityButtonClicked", "1");
		Assert.Contains("CurrentCameraName: CELLAR - BROKEN", Host.Show());
		Assert.False(hall.enabled || RenderSettings.fog);
		Assert.True(cellar.enabled && cellar.GetComponent<AudioListener>().enabled);
		Vector2 blip = ((RectTransform)Host.Find("BlipCamera").transform).anchoredPosition;
		Assert.True((new Vector2(10, -93.75f) - blip).magnitude < 0.01f);

		// Closing gives rendering, fog and the listener back to the player. Seven seconds later
		// the hall camera has played its sweep and the cellar camera its turn sound.
		Host.Press("UI", "ToggleSecurity");
		Assert.False(Shown("SecurityTabletPanel") || cellar.enabled);
		Assert.True(Shown("PlayerCamera") && Shown("Joystick") && RenderSettings.fog);
		Assert.True(Player.cameraTransform.GetComponent<AudioListener>().enabled);
		Host.Wait(7);
		Assert.Equal("camera_sweep", hall.transform.parent.GetComponent<Animation>().lastPlayed);
		Assert.Contains("camera_turn", cellar.transform.parent.GetComponent<AudioSource>().played.Select(c => c.name));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheSavePointSavesAfterACooldownAndContinuingReturnsThere()
	{
		Begin(1);
		Place(0.3f, -14, 180);
		Host.Wait(0.1f);
		// The first tap saves level 1. With the file deleted, a tap 2.5 s later writes nothing,
		// but one at 3.1 s writes again, so the cooldown ends in between.
		Host.Tap("SavePoint");
		Assert.Contains("GenericPrompt: Game Saved...", Host.Show());
		Assert.Equal(1, Saved().currentLevel);
		File.Delete(SaveFile);
		Host.Wait(2.5f);
		Host.Tap("SavePoint");
		Assert.False(File.Exists(SaveFile));
		Host.Wait(0.6f);
		Host.Tap("SavePoint");
		Assert.True(File.Exists(SaveFile));

		// Continuing returns to level 1 with the player at the save point's x and z, at height
		// 1.0.
		Continue();
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Contains("player at 0.3 1.0 -14.0", Host.Show());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ANewGameSavesTheLevelItStartedInAndContinuingReturnsThere()
	{
		// With no save yet, PLAY starts a new game in 13.
		Continue();
		WalkInto(-15, -16);
		Assert.Equal(13, Saved().currentLevel);

		Continue();
		Assert.Equal(13, SceneManager.GetActiveScene().buildIndex);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheSaveHoldsTheWorldAndContinuingRestoresItWithUsedTriggersStayingUsed()
	{
		// Before saving, the effigy is picked up, the plain door opened, fortune and sanity
		// changed, and the trigger at (-15, -12.5) used.
		Begin(1);
		Place(3, -4.6f, 90);
		Host.Wait(0.1f);
		Host.Tap("Effigy");
		Bounds box = Host.Find("PlainDoor").GetComponent<Collider>().bounds;
		// The tap spot is taken from the door collider's center: 1.8 units toward -z and 0.02
		// toward -x.
		Vector3 door = (box.min + box.max) / 2;
		Place(door.x - 0.02f, door.z - 1.8f);
		Host.Wait(0.1f);
		Host.Tap("PlainDoor");
		Host.Wait(2);
		Player.playerVitalsComponent.GrantFortune(120);
		Player.playerVitalsComponent.SubtractSanity(30);
		WalkInto(-15, -12.5f);
		Place(0.3f, -14, 180);
		Host.Wait(0.1f);
		Host.Tap("SavePoint");

		// The effigy is expected as first item and its pickup as 103, the door under UID 203 with
		// state 2, and the used trigger as 401. Zero slots of triggersUsed are filtered out first.
		SaveState.GameData data = Saved();
		Assert.Equal("Effigy", data.itemsInInventory[0]);
		Assert.Contains(103, data.itemsPickedUp);
		Assert.Equal(2, data.interactiveState[System.Array.IndexOf(data.interactiveUID, 203)]);
		Assert.Equal(new[] { 401 }, data.triggersUsed.Where(t => t != 0));
		Assert.Equal(120, data.currentFortune);

		// After continuing, the effigy is gone from the world and first in the inventory, the door
		// sits at 270 about z, and fortune and sanity read $120 and 100 - 30 = 70%. The used
		// trigger stays silent while the unused tutorial zone still fires.
		Continue();
		Assert.False(Shown("Effigy"));
		Assert.Equal("Effigy", Inventory.main.items[0].itemName);
		Assert.Null(Inventory.main.items[1]);
		Assert.Equal(270, Host.Find("PlainDoor").transform.localEulerAngles.z, 1);
		string screen = Host.Show();
		Assert.Contains("FORTUNE: $120", screen);
		Assert.Contains("SANITY: 70%", screen);
		WalkInto(-15, -12.5f);
		Assert.DoesNotContain("GenericPrompt", Host.Show());
		WalkInto(-12, -12.5f);
		Assert.Contains("TutorialText: Tap an object to use it...", Host.Show());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AWalkIntoATriggerFiresItOnce()
	{
		Begin(1);
		// The prompt is gone within 1.5 s, and entering the same zone again shows nothing.
		WalkInto(-15, -12.5f);
		Assert.Contains("GenericPrompt: Something moved behind the wall...", Host.Show());
		Host.Wait(1.5f);
		Assert.False(Shown("GenericPrompt"));
		WalkInto(-15, -12.5f);
		Assert.False(Shown("GenericPrompt"));
	}

	[Fact]
	public void TutorialStingPowerAndScrapbookTriggers()
	{
		Begin(1);
		// The tutorial zone shows its text and the next zone hides it. The sting zone shows its
		// scare with dream effects for under 0.6 s and plays its sound once.
		WalkInto(-12, -12.5f);
		Assert.Contains("TutorialText: Tap an object to use it...", Host.Show());
		WalkInto(-9, -12.5f);
		Assert.False(Shown("TutorialText"));

		WalkInto(-6, -12.5f);
		Assert.True(Shown("StingScare") && Player.useDreamFx);
		Assert.Equal("sting_scare", Host.Find("TriggerSting").GetComponent<AudioSource>().played.Single().name);
		Host.Wait(0.6f);
		Assert.False(Shown("StingScare") || Player.useDreamFx);

		// The power zone lights both house lights, plays its sound once and starts talk 0 by 0.5
		// s. The scrapbook zone shows a new entry and sets slot 3 of scrapbookUnlockedPage1.
		WalkInto(-3, -12.5f);
		Assert.True(Shown("HouseLight0") && Shown("HouseLight1"));
		Assert.Equal("power_on", Host.Find("TriggerHousePower").GetComponent<AudioSource>().played.Single().name);
		Host.Wait(0.5f);
		Assert.Contains("RadioText: Radio 0: first line.", Host.Show());

		WalkInto(9, -12.5f);
		Assert.True(Shown("ScrapbookNewEntry"));
		Assert.Equal(1, SaveState.main.coreGameData.scrapbookUnlockedPage1[3]);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SaveRevealEndgameWailerAndStorageTutorialZones()
	{
		Begin(1);
		// Entering this zone writes the save file without any tap.
		WalkInto(-15, -16);
		Assert.True(File.Exists(SaveFile));

		WalkInto(-9, -16);
		Assert.True(Shown("CollideReveal"));
		Assert.False(Shown("ActivateOnCollide"));

		// The figure and dream effects last only while the player is in the zone and end after
		// walking on.
		WalkInto(-6, -16);
		Assert.True(Shown("EndgameWailerFigure") && Player.useDreamFx);
		Host.Walk(0, 1, 0.5f);
		Assert.False(Shown("EndgameWailerFigure") || Player.useDreamFx);

		// The storage tutorial sets timeScale to 0 until CloseTutorial sets it back to 1.
		WalkInto(-12, -16);
		Assert.True(Shown("TutorialStorageBox"));
		Assert.Equal(0, Time.timeScale);
		Host.Press("UI", "CloseTutorial");
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheDreamSequenceLastsForItsTalk()
	{
		Begin(1);
		// Talk 6 starts 0.5 s into the dream, and both dream objects are gone by 7 s. Only UI
		// clips starting with dream are compared.
		WalkInto(6, -12.5f);
		Assert.True(Shown("DreamSequence") && Shown("DreamWall"));
		Host.Wait(0.5f);
		Assert.Contains("RadioText: Radio 6: first line.", Host.Show());
		Host.Wait(6.5f);
		Assert.False(Shown("DreamSequence") || Shown("DreamWall"));
		Assert.Equal(new[] { "dream_start", "dream_end" }, Host.Find("ChannelUi").GetComponent<AudioSource>().played.Select(c => c.name).Where(n => n.StartsWith("dream")));
	}

	[Fact]
	public void TheVaultOpensForNinetySecondsAndAPlayerLeftInsideIsHunted()
	{
		Begin(9);
		Transform door = Host.Find("VaultDoor").transform;
		// The zone at (15, -11) raises the alarm; while it runs, neither the save point nor the
		// save zone writes a file.
		WalkInto(15, -11);
		Assert.True(Shown("VaultAlarm"));
		Place(0.3f, -14, 180);
		Host.Wait(0.1f);
		Host.Tap("SavePoint");
		Assert.Contains("GenericPrompt: Cannot save at this time...", Host.Show());
		WalkInto(-15, -16);
		Assert.False(File.Exists(SaveFile));

		// By 2.5 s the door has slid to local (2, 0, 0) and the timer reads 01:2x, so 80 to 89 s
		// remain. One second of walking puts the player inside.
		Place(15, -11.5f, 180);
		Host.Wait(2.5f);
		Assert.True(Vector3.Distance(new Vector3(2, 0, 0), door.localPosition) < 0.1f);
		Assert.Contains("VaultTimer: 01:2", Host.Show());
		Host.Walk(0, 1, 1);
		Assert.True(LevelController.main.playerInVault);
		// After 93 s the timer and alarm are gone, the door is shut and rubble shows. The wailer
		// gets speed 100 and is forced to track the player.
		Host.Wait(93);
		Assert.False(Shown("VaultTimer") || Shown("VaultAlarm"));
		Assert.True(Shown("VaultRubble"));
		Assert.True(door.localPosition.magnitude < 0.1f);
		Assert.Equal(100, AiController.ai.wailer.overrideSpeed);
		Assert.True(AiController.ai.forceToTrackPlayer);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void LockingTheVaultInTimeStopsTheTimerAndSparesAPlayerWhoLeft()
	{
		Begin(9);
		// Three seconds in, the timer reads 01:2x; the player then walks out and is moved to (15,
		// -17.5). Once outside, the timer vanishes within a second and the door shuts within 4 s
		// more. The alarm stays, and neither rubble nor a speed override follows.
		WalkInto(15, -11);
		Host.Wait(3);
		Assert.Contains("VaultTimer: 01:2", Host.Show());
		Host.Walk(0, 1, 1.7f);
		Place(15, -17.5f, 0);
		Host.Walk(0, 1, 2);
		Assert.False(LevelController.main.playerInVault);
		Host.Wait(1);
		Assert.False(Shown("VaultTimer"));
		Host.Wait(4);
		Assert.True(Host.Find("VaultDoor").transform.localPosition.magnitude < 0.1f);
		Assert.True(Shown("VaultAlarm"));
		Assert.False(Shown("VaultRubble"));
		Assert.Equal(0, AiController.ai.wailer.overrideSpeed);
	}

	[Fact]
	public void TheRadioShowsEachLineForItsClipAndThenRewards()
	{
		Begin(1);
		// Talk 5 shows its first line at 0.6 s and its second at 3.1 s. Scrapbook slot 2 is set
		// only once the text is gone by 7.4 s, and the radio plays its on and off sounds.
		WalkInto(3, -12.5f);
		Host.Wait(0.6f);
		Assert.Contains("RadioText: Radio 5: first line.", Host.Show());
		Host.Wait(2.5f);
		Assert.Contains("RadioText: Radio 5: second line.", Host.Show());
		Assert.Equal(0, SaveState.main.coreGameData.scrapbookUnlockedPage1[2]);
		Host.Wait(4.3f);
		Assert.False(Shown("RadioText"));
		Assert.True(Shown("ScrapbookNewEntry"));
		Assert.Equal(1, SaveState.main.coreGameData.scrapbookUnlockedPage1[2]);
		Assert.Equal(new[] { "radio_on", "radio_off" }, Host.Find("RadioSource").GetComponent<AudioSource>().played.Select(c => c.name));
	}

	[Fact]
	public void ANewTalkInterruptsTheOldOneWhichStillRewards()
	{
		Begin(1);
		// One second in, talk 0 from the power zone cuts talk 5. Talk 5's reward is granted at
		// once, and talk 0's first line shows 0.5 s later.
		WalkInto(3, -12.5f);
		Host.Wait(1);
		WalkInto(-3, -12.5f);
		Assert.True(Shown("ScrapbookNewEntry"));
		Assert.Equal(1, SaveState.main.coreGameData.scrapbookUnlockedPage1[2]);
		Host.Wait(0.5f);
		Assert.Contains("RadioText: Radio 0: first line.", Host.Show());
		Host.Wait(7.5f);
		Assert.False(Shown("RadioText"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ATalkAskedForInTheOldOnesEndingPlaysWholeAndRewardsOnlyAtItsOwnEnd()
	{
		Begin(1);
		UiRadio radio = UiController.ui.uiRadio;
		TriggerRadioTalk first = Host.Find("TriggerRadioTalk").GetComponent<TriggerRadioTalk>();
		// The second trigger exists only here and is set to unlock slot 3. page is the game's own
		// array, so resetting it each pass resets the game's state.
		TriggerRadioTalk second = new GameObject("SecondTalk").AddComponent<TriggerRadioTalk>();
		second.unlockScrapbookPage = 0;
		second.unlockScrapbookObject = 3;
		int[] page = SaveState.main.coreGameData.scrapbookUnlockedPage1;
		// Asked for in the old talk's end delay, then in its last 0.2 s.
		foreach (float askedAt in new[] { 6.75f, 7.12f })
		{
			page[2] = page[3] = 0;
			radio.Talk(5, first);
			Host.Wait(askedAt);
			// At both moments the first talk's reward is granted at once. Talk 0 still shows 1.2 s
			// later, and its own reward waits until its text is gone 7 s after that.
			radio.Talk(0, second);
			Assert.Equal(1, page[2]);
			Host.Wait(1.2f);
			Assert.Contains("RadioText: Radio 0: first line.", Host.Show());
			Assert.Equal(0, page[3]);
			Host.Wait(7);
			Assert.False(Shown("RadioText"));
			Assert.Equal(1, page[3]);
		}
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheFirstChatPlaysInLevelTwoAndTheTutorialRadioIsSilent()
	{
		// Level 2 starts talk 24 within 1.7 s of loading.
		Start(2);
		Host.Wait(1.7f);
		Assert.Contains("RadioText: Radio 24: first line.", Host.Show());

		// In level 13 the same zone shows talk 5's text for under 7 s yet plays no clip on the
		// radio source.
		Begin(13);
		WalkInto(3, -12.5f);
		Host.Wait(0.6f);
		Assert.Contains("RadioText: Radio 5: first line.", Host.Show());
		Host.Wait(7);
		Assert.False(Shown("RadioText"));
		Assert.Empty(Host.Find("RadioSource").GetComponent<AudioSource>().played);
	}

	[Fact]
	public void TheFirstChatPlaysWhenTheLevelDoorLeadsIntoLevelTwo()
	{
		Begin(13);
		// Tapping the level door from (-7.47, 8) loads level 2 within 4.5 s, and talk 24 starts as
		// when level 2 is started directly.
		Place(-7.47f, 8, 0);
		Host.Wait(0.1f);
		Host.Tap("LevelDoor");
		Host.Wait(4.5f);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Host.Wait(1.7f);
		Assert.Contains("RadioText: Radio 24: first line.", Host.Show());
	}
}
