/*
 * Drives the game through Host from a chosen scene by pressing buttons, tapping, walking and
 * waiting, then asserts on scene build indices, UI text, audio sources and render settings. Most
 * tests call Start and then wait out a fade-in before acting. Track is called after Start whenever
 * a test compares the exact order of scene loads, so the starting scene never enters that list.
 * Timings are checked by bracketing: a wait just short of the expected moment checks the old
 * state, and a short extra wait checks the new one.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Pages mode, transitions and sound, cutscenes, render effects and the UID check.</summary>
public class PresentationTests : GameTest
{
	/// <summary>
	/// Holds the build index of each scene loaded after Track subscribes, in load order. xUnit
	/// makes a new instance for each test, so the list never carries over between tests.
	/// </summary>
	readonly List<int> loaded = new List<int>();

	static string TextOf(string name) { return Host.Find(name).GetComponent<Text>().text; }
	static AudioSource Audio(string name) { return Host.Find(name).GetComponent<AudioSource>(); }
	static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

	/// <summary>
	/// The handler is added after the test's Start, so the starting scene's own load is absent; the
	/// grab test, for example, expects only 24 then 19.
	/// </summary>
	void Track() { SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.buildIndex); }

	[Fact]
	public void APagesRunFindsEightPagesByTappingAndReportsItsTime()
	{
		Start();
		// After the menu's fade-in, GotoPages and then PlayPages start the pages run, which is
		// expected in build index 19 four seconds later.
		Host.Wait(4);
		Host.Press("MainMenu", "GotoPages");
		Host.Press("MainMenu", "PlayPages");
		Host.Wait(4);
		Assert.Equal(19, Scene);
		string screen = Host.Show();
		Assert.Contains("PagesCollected: PAGES: 0/8", screen);
		Assert.Contains("PagesHintText: FIND THE 8 PAGES", screen);
		Assert.DoesNotContain("FortuneAmount", screen);
		// The hint image is held before it disappears, so it can still be read once Host.Find
		// stops returning it.
		Image hint = Host.Find("PagesHint").GetComponent<Image>();
		Host.Wait(8);
		Assert.Null(Host.Find("PagesHint"));
		// Switched on only to read its crossFadeAlpha, expected at 1, then switched off again so
		// the run goes on with it hidden.
		hint.gameObject.SetActive(true);
		Assert.Equal(1, hint.crossFadeAlpha);
		hint.gameObject.SetActive(false);

		Host.Walk(0, 1, 2.75f);
		Host.Walk(1, 0, 6.1f);
		for (int i = 1; i <= 8; i++)
		{
			if (i > 1)
				Host.Walk(0, 1, 0.55f);
			Host.Tap("Page" + i);
			Assert.Null(Host.Find("Page" + i));
			Assert.Equal("PAGES: " + i + "/8", TextOf("PagesCollected"));
			// The wailer stays active while pages remain and is expected inactive after the
			// eighth, the only pass where i < 8 is false.
			Assert.Equal(i < 8, AiController.ai.wailer.gameObject.activeSelf);
		}
		AudioSource music = Audio("ChannelMusic");
		// Only clip names starting with music_tense are compared, so other music on the channel
		// does not count; three tense tracks are expected in order.
		Assert.Equal(new[] { "music_tense_1", "music_tense_2", "music_tense_3" }, music.played.Select(c => c.name).Where(n => n.StartsWith("music_tense")));
		Assert.Equal(0, music.volume);
		Assert.Contains("pages_ending", Audio("ChannelUi").played.Select(c => c.name));
		Assert.Equal("YOU SURVIVED...", TextOf("GenericPrompt"));
		string time = TextOf("PagesTime");
		// Both strings are zero-padded MM:SS, so ordinal order matches duration order: 00:23
		// compares at or above 00:20, while 00:19 falls below. The time itself is the failure
		// message.
		Assert.True(string.CompareOrdinal(time, "00:20") >= 0, time);

		// Fifteen seconds on, report scene 20 shows the run's time as both current and top score,
		// since this test writes no earlier best.
		Host.Wait(15);
		Assert.Equal(20, Scene);
		Assert.Equal("CURRENT TIME", TextOf("LootText"));
		Assert.Equal(time, TextOf("Cash"));
		Assert.Equal(time, TextOf("TopScore"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PageEightEndsTheRunAndTheReportComesEightSecondsLaterKeepingTheBestTimeAndTheStorySave()
	{
		// A stored best of 5 and a story save at level 2 are written before Start. The story
		// file's text is kept to prove the pages run leaves it unchanged.
		string best = Path.Combine(dataFolder, "gamesave_ext.dat");
		Directory.CreateDirectory(dataFolder);
		File.WriteAllText(best, JsonUtility.ToJson(new SaveStateLight.GameDataLight { topScore_pages01 = 5 }));
		string story = Path.Combine(dataFolder, "gamesave.dat");
		File.WriteAllText(story, JsonUtility.ToJson(new SaveState.GameData { currentLevel = 2 }));
		string storySave = File.ReadAllText(story);
		Start(19);
		Track();
		Host.Wait(9.5f);
		for (int i = 1; i <= 8; i++)
		{
			// Pages are expected along x = 22 at z = 10, 12, …, 24: i = 1 places the player at
			// (22, 10), the spot the grab test uses for Page1.
			Place(22, 8 + 2 * i);
			Host.Tap("Page" + i);
		}
		Assert.Equal("00:09", TextOf("PagesTime"));
		// Nothing has loaded 7.9 s after the last tap, and scene 20 has loaded 0.2 s later, so the
		// report arrives near 8 s.
		Host.Wait(7.9f);
		Assert.Empty(loaded);
		Host.Wait(0.2f);
		Assert.Equal(new[] { 20 }, loaded);

		Host.Wait(6);
		Assert.Equal("00:09", TextOf("Cash"));
		Assert.Equal("YOUR BEST TIME", TextOf("TopScoreText"));
		// The run's 00:09 does not replace the stored 5: the report and the best-time file both
		// keep 00:05, so the shorter time stands as best.
		Assert.Equal("00:05", TextOf("TopScore"));
		Assert.Equal(5, JsonUtility.FromJson<SaveStateLight.GameDataLight>(File.ReadAllText(best)).topScore_pages01);
		Assert.Equal(storySave, File.ReadAllText(story));
		Assert.Null(Host.Find("PlayerRig"));
		Host.Press("MainMenu", "GotoMainMenuFromReport");
		Host.Wait(4);
		// Leaving the report loads the main menu, index 0, after scene 20.
		Assert.Equal(new[] { 20, 0 }, loaded);
	}

	[Fact]
	public void AGrabInPagesModeFadesAllSoundAndRestartsTheSameLevelThroughScene24()
	{
		Start(19);
		Track();
		Host.Wait(3);
		Place(22, 10);
		Host.Tap("Page1");
		// The wailer is set 4 units from the player at (22, 10). Frames are then stepped singly
		// until the grab, so later waits count from the grab frame.
		AiController.ai.wailer.transform.position = new Vector3(22, 0, 6);
		while (!Player.beingGrabbedByWailer)
			Host.Wait(1f / 60);
		AudioSource ambience = Audio("Ambience");
		// Ambience is still 0.6, to 3 decimals, 6.9 s after the grab. By 9.9 s it is below zero
		// and the screen is fully black; 0.2 s later scene 24 loads, then 19.
		Host.Wait(6.9f);
		Assert.Equal(0.6f, ambience.volume, 3);
		Host.Wait(3);
		Assert.True(ambience.volume < 0);
		Assert.Equal(1, Host.Find("TransitionImage").GetComponent<Image>().color.a);
		Assert.Empty(loaded);

		Host.Wait(0.2f);
		Assert.Equal(new[] { 24, 19 }, loaded);
		Assert.False(Player.beingGrabbedByWailer);
		// The reload resets the run: the count is 0, Page1 is back and the timer restarted,
		// reading 00:02 after 2.1 s.
		Assert.Equal("PAGES: 0/8", TextOf("PagesCollected"));
		Assert.NotNull(Host.Find("Page1"));
		Host.Wait(2.1f);
		Assert.Equal("00:02", TextOf("PagesTime"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ALevelLoadFadesToBlackThenBringsTheLevelBackWithItsTitleAndSound()
	{
		Start();
		Host.Wait(4);
		Host.Press("MainMenu", "StartGame");
		// Three seconds after StartGame the transition image is fully opaque; by six seconds it is
		// gone and the music is at full volume.
		Host.Wait(3);
		Image screen = Host.Find("TransitionImage").GetComponent<Image>();
		Assert.Equal(1, screen.color.a);
		Host.Wait(3);
		Assert.Null(Host.Find("TransitionImage"));
		Assert.Equal(1, Audio("ChannelMusic").volume);

		AudioSource footsteps = Audio("FootstepAudio");
		// The image held from the first fade is read again, because Host.Find no longer returns
		// it. At 0.5 s the screen is black with controls gone. By 2.1 s scene 5 is up, with
		// footsteps between 0.01 and 0.3. By 3.6 s footsteps and ambience are back at full.
		Player.LoadLevel(5, 0, 1);
		Host.Wait(0.5f);
		Assert.Equal(1, screen.color.a);
		Assert.Null(Host.Find("Controls"));
		Host.Wait(1.6f);
		Assert.Equal(5, Scene);
		Assert.InRange(footsteps.volume, 0.01f, 0.3f);
		Assert.Equal("GARDEN", TextOf("EnteringText2"));
		Host.Wait(1.5f);
		Assert.Equal(1, footsteps.volume);
		Assert.Equal(0.6f, Audio("Ambience").volume, 3);
		Assert.Null(Host.Find("TransitionImage"));
		// The GARDEN title is expected gone 0.5 + 1.6 + 1.5 + 5 = 8.6 s after the load call.
		Host.Wait(5);
		Assert.Null(Host.Find("NowEntering"));
	}

	[Fact]
	public void TheTitleCardFadesInAndLoadsTheIntroWhoseGateOpensAt15AndThePlayerGetsUpAt21()
	{
		// Scene 25's card is about half opaque after 1 s, and the intro, scene 13, has loaded by
		// 1.55 s.
		Start(25);
		Track();
		Image fade = Host.Find("IntroFade").GetComponent<Image>();
		Host.Wait(1);
		Assert.InRange(fade.color.a, 0.4f, 0.6f);
		Host.Wait(0.55f);
		Assert.Equal(new[] { 13 }, loaded);

		Host.Wait(2.1f);
		Assert.Equal("Where... where am I?", TextOf("Subtitle"));
		Host.Wait(3.5f);
		Assert.Equal("I don't remember coming here.", TextOf("Subtitle"));
		// Counted from the load check, the gate is still present after 2.1 + 3.5 + 8.8 = 14.4 s
		// and gone after 15.0 s, with its sound played once. The get-up sound has played by 20.8
		// s.
		Host.Wait(8.8f);
		Assert.NotNull(Host.Find("Gate"));
		Host.Wait(0.6f);
		Assert.Null(Host.Find("Gate"));
		Assert.Equal(new[] { "intro_lying", "intro_gate" }, Audio("IntroAudio").played.Select(c => c.name));
		Assert.Single(Audio("GateAudio").played);
		Assert.Empty(Audio("GetUpAudio").played);
		Host.Wait(5.8f);
		Assert.Single(Audio("GetUpAudio").played);
	}

	[Fact]
	public void TheEndgameStartsAndTheEndingRemovesTheRigFlashesTheShotAndReportsTheFortune()
	{
		Start(13);
		Track();
		Host.Wait(3);
		// This fortune must survive the ending and appear on the report as $250.
		Player.playerVitalsComponent.GrantFortune(250);
		Assert.Null(Host.Find("EndgameActors"));
		// P is held for a single 1/60 s frame, which is enough to enter the endgame and spawn its
		// actors.
		Input.SetKey(KeyCode.P, true);
		Host.Wait(1f / 60);
		Input.SetKey(KeyCode.P, false);
		Assert.True(Player.isEndgame);
		Assert.NotNull(Host.Find("EndgameActors"));
		Host.Wait(1);
		Assert.Equal("Radio 23: first line.", TextOf("RadioText"));

		Player.LoadLevel(14, 0, 2);
		// Frames are stepped until the first scene load is recorded, and one more frame passes
		// before the rig is expected gone.
		while (loaded.Count == 0)
			Host.Wait(1f / 60);
		Host.Wait(1f / 60);
		Assert.Null(Host.Find("PlayerRig"));
		Host.Wait(1);
		Assert.Equal("ending_camera", Host.Find("EndingCamera").GetComponent<Animation>().lastPlayed);
		Assert.True(Audio("EndingAudio").isPlaying);
		// The ending wailer appears about 12.1 s into scene 14 with no flash yet. The gunshot
		// flash shows at about 21.65 s and is off 0.1 s later. Report scene 20 follows with the
		// granted fortune.
		Host.Wait(11.1f);
		Assert.NotNull(Host.Find("EndingWailer"));
		Assert.Null(Host.Find("GunshotFlash"));
		Host.Wait(9.55f);
		Assert.NotNull(Host.Find("GunshotFlash"));
		Host.Wait(0.1f);
		Assert.Null(Host.Find("GunshotFlash"));

		Host.Wait(15);
		Assert.Equal(new[] { 14, 20 }, loaded);
		Assert.Equal("$250", TextOf("Cash"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheCutsceneTriggerHandsTheCameraOverUntilTheCutsceneRemovesItself()
	{
		Start(13);
		Host.Wait(3);
		// From (25, -18), one second of walking back reaches the cutscene trigger, which hides the
		// controls and deactivates the wailer.
		Place(25, -18);
		Host.Walk(0, -1, 1);
		Assert.NotNull(Host.Find("CutsceneIngame"));
		Assert.Null(Host.Find("Controls"));
		Assert.False(AiController.ai.wailer.gameObject.activeSelf);
		// While the cutscene runs, movement is ignored and the camera sits within 0.05 of (25,
		// 2.5, -26).
		Vector3 at = Player.transform.position;
		Host.Wait(0.5f);
		Assert.Equal(at, Player.transform.position);
		Assert.True(Vector3.Distance(Player.cameraTransform.position, new Vector3(25, 2.5f, -26)) < 0.05f);

		// Five seconds in, the cutscene object has removed itself and controls and wailer are
		// back. The player stands near z = -26 and can walk forward again.
		Host.Wait(4.5f);
		Assert.Null(Host.Find("CutsceneIngame"));
		Assert.NotNull(Host.Find("Controls"));
		Assert.InRange(Player.transform.position.z, -26.2f, -25.9f);
		Assert.True(AiController.ai.wailer.gameObject.activeSelf);
		Host.Walk(0, 1, 0.5f);
		Assert.True(Player.transform.position.z > -25);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ThePostProcessFollowsBrightnessAndTheWatchedWailerAndTheHudWeaponFollowsWalkAndLook()
	{
		Start(13);
		Host.Wait(3);
		Material horror = Player.cameraTransform.GetComponent<CameraRenderPostProcess>().horrorMaterial;
		FlareLayer flares = Player.cameraTransform.GetComponent<FlareLayer>();
		// Values are changed between opening and closing the settings panel. Brightness 1.4 lands
		// in the material's _Gamma, graphics level 1 turns lens flares off, and level 2 turns them
		// back on.
		Host.Press("UI", "ToggleSettings");
		Host.Press("Settings", "UpdateValue_Brightness", "1.4");
		Host.Press("Settings", "UpdateValue_Graphics", "1");
		Host.Press("UI", "ToggleSettings");
		Host.Wait(0.1f);
		Assert.Equal(1.4f, horror.GetFloat("_Gamma"), 3);
		Assert.False(flares.enabled);
		Host.Press("UI", "ToggleSettings");
		Host.Press("Settings", "UpdateValue_Graphics", "2");
		Host.Press("UI", "ToggleSettings");
		Assert.True(flares.enabled);

		Animator hud = Host.Find("HudWeapon").GetComponent<Animator>();
		// One finger dragged from (320, 270) to (320, 900) and held 0.5 s gives the weapon
		// animator a WalkSpeed of 0.8. The touch is then ended and the list cleared, so later
		// input starts empty.
		Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(320, 270), phase = TouchPhase.Began });
		Host.Wait(1f / 60);
		Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(320, 900), phase = TouchPhase.Moved });
		Host.Wait(0.5f);
		Assert.Equal(0.8f, hud.GetFloat("WalkSpeed"), 3);
		Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(320, 900), phase = TouchPhase.Ended });
		Host.Wait(1f / 60);
		Input.SetTouches();

		Transform sway = Host.Find("HudSway").transform;
		// A 300 px sideways swipe swings the sway to a wrapped negative yaw, read as 180 to 359.
		// Within 3 s it settles at 0, which may read just under 360 or just over 0.
		Host.Swipe(300, 0);
		Assert.InRange(sway.localEulerAngles.y, 180, 359);
		Host.Wait(3);
		Assert.True(sway.localEulerAngles.y > 359.9f || sway.localEulerAngles.y < 0.1f);

		// The wailer goes 10 units ahead at ground height, with the (1, 0, 1) scale zeroing y. The
		// peak _BulgeAmount over 30 frames must lie between 0.01 and 0.6, and turning 180 degrees
		// away drops it to 0.
		AiController.ai.wailer.transform.position = Vector3.Scale(Player.transform.position + Player.transform.forward * 10, new Vector3(1, 0, 1));
		AiController.ai.ActivateWailer();
		float bulge = 0;
		for (int i = 0; i < 30; i++)
		{
			Host.Wait(1f / 60);
			bulge = Mathf.Max(bulge, horror.GetFloat("_BulgeAmount"));
		}
		Assert.InRange(bulge, 0.01f, 0.6f);
		Player.playerLookComponent.SetRotation(Player.transform.eulerAngles + new Vector3(0, 180, 0));
		Host.Wait(0.1f);
		Assert.Equal(0, horror.GetFloat("_BulgeAmount"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ALevelStartsWithoutLensFlaresWhenTheMenuSavedLowGraphics()
	{
		// Graphics level 0 is chosen in the main menu's settings before starting, and the first
		// level's camera must start with flares already off.
		Start(0);
		Host.Wait(0.1f);
		Host.Press("MainMenu", "GotoSettings");
		Host.Press("SettingsMenu", "UpdateValue_Graphics", "0");
		Host.Press("MainMenu", "GotoMain");
		Host.Press("MainMenu", "StartGame");
		Host.Wait(4);
		Assert.False(Player.cameraTransform.GetComponent<FlareLayer>().enabled);
	}

	[Fact]
	public void EveryObjectOfALevelHasItsUidAndOneWithoutIsLoggedByName()
	{
		Start(13);
		Host.Wait(0.1f);
		// A normal load logs no NO UID line. An object built afterwards with a UID component whose
		// id is never set is reported by name within 0.1 s.
		Assert.DoesNotContain(Debug.lines, line => line.StartsWith("NO UID"));
		Engine.Build(() => Scenes.Obj("Stray").AddComponent<UID>());
		Host.Wait(0.1f);
		Assert.Contains("NO UID ON OBJECT: Stray", Debug.lines);
	}
}
