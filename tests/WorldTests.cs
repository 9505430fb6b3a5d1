/*
 * Tests the level's interactive objects by playing the game through the GameTest harness. Each
 * test starts level 1 with Play, then uses StandBy and Use to put the player facing an object and
 * tap it. It then checks the prompt, the inventory, the saved state of objects and the active
 * scene's build index. Saved reads the save data's parallel UID and state arrays. ReEnter goes
 * through the level door, so later asserts check what survives a scene load. Every test ends by
 * asserting that Engine.exceptions is empty, and each result depends on the waits given to
 * Host.Wait.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The world's objects in the level: doors, keypad, drawers, lever, light, quests and letters.</summary>
public class WorldTests : GameTest
{
	/// <summary>Starts a run in level 1, past its fade-in.</summary>
	void Play()
	{
		Start(1);
		Host.Wait(3);
	}

	/// <summary>Puts the player a little way off the object, looking at it along the yaw, as the game's teleports place it.</summary>
	static void StandBy(string name, float yaw, float distance = 1.8f)
	{
		// Halving min plus max gives the middle of the collider's bounds, which is the point the
		// player ends up facing.
		Bounds box = Host.Find(name).GetComponent<Collider>().bounds;
		Vector3 target = (box.min + box.max) / 2;
		Quaternion turn = Quaternion.Euler(0, yaw, 0);
		// a hair to the left, so the object is seen on the right half of the screen, away from the joystick
		Vector3 spot = target - turn * Vector3.forward * distance - turn * Vector3.right * 0.02f;
		// Place takes only x and z, so the player's height is left to Place.
		Place(spot.x, spot.z, yaw);
	}

	/// <summary>Walks up to the object and taps it.</summary>
	static void Use(string name, float yaw = 0, float wait = 0.1f)
	{
		StandBy(name, yaw);
		Host.Tap(name);
		// The default 0.1 s only lets the tap take effect; callers pass longer waits for
		// animations and scene changes.
		Host.Wait(wait);
	}

	/// <summary>The state the game keeps for the object of that UID (-1: none).</summary>
	static int Saved(int uid)
	{
		// interactiveUID and interactiveState are parallel arrays, so the index of the first
		// matching UID also picks its state; a UID not in the array gives -1.
		int i = System.Array.IndexOf(SaveState.main.coreGameData.interactiveUID, uid);
		return i < 0 ? -1 : SaveState.main.coreGameData.interactiveState[i];
	}

	/// <summary>
	/// Looks the item up by its inventory name ("Brass Key"), which can differ from the scene
	/// object's name ("BrassKey").
	/// </summary>
	static bool Carried(string itemName) { return Inventory.main.TryFindItem(itemName) != null; }

	/// <summary>
	/// An inactive prompt reads as "", so tests compare with "" to mean that no prompt is showing.
	/// </summary>
	static string Prompt { get { return UiController.ui.uiGenericPrompt.gameObject.activeSelf ? UiController.ui.uiGenericPrompt.text : ""; } }

	/// <summary>Leaves through the level door and comes back into the room of level 2: the level's state is saved and restored.</summary>
	static void ReEnter()
	{
		// The 4.5 s wait covers the door transition and the load of the next scene.
		Use("LevelDoor", 0, 4.5f);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void TheBrassKeyUnlocksItsDoorAndIsSpent()
	{
		Play();
		Use("KeyDoor");
		// Host.Show lists the visible texts as "Name: text", which Contains matches against.
		Assert.Contains("KeyPrompt: Needs key...", Host.Show());
		Host.Wait(1.1f);
		Use("BrassKey");
		Assert.True(Carried("Brass Key"));
		Use("KeyDoor");
		Assert.Contains("GenericPrompt: Door unlocked...", Host.Show());
		Assert.False(Carried("Brass Key"));
		Host.Wait(2);
		// UID 204 holds 2 once the key has opened the door, and the door's z angle settles between
		// 270 and 275.
		Assert.Equal(2, Saved(204));
		Assert.InRange(Host.Find("KeyDoor").transform.localEulerAngles.z, 270, 275);
		// A second tap on the open door changes its saved state to 1.
		Use("KeyDoor", 0, 1);
		Assert.Equal(1, Saved(204));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void LevelDoorsLoadTheirLevelThroughTheDoorOrAtticTransition()
	{
		Play();
		Use("LevelDoor", 0, 0.7f);
		// After 0.7 s the transition has begun and holds the player still. After 3.8 s more, scene
		// 2 is loaded, the player is at (0, 1, 0), the save file exists and currentLevel is 2.
		Assert.True(Player.playerMoveComponent.movementLocked);
		Host.Wait(3.8f);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
		Assert.Contains("EnteringText2: GREAT HALL", Host.Show());
		Assert.True(System.IO.File.Exists(dataFolder + "/gamesave.dat"));
		Assert.Equal(2, SaveState.main.coreGameData.currentLevel);

		Host.Wait(2);
		// The attic door loads build index 7 and plays the "open" clip on the TransitionAttic
		// door.
		Use("AtticDoor", 0, 4.5f);
		Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal("open", Player.transitionAtticDoor.GetComponent<TransitionAttic>().door.lastPlayed);
		Assert.Contains("EnteringText2: ATTIC", Host.Show());
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>A monster leaning on the door, standing still.</summary>
	static void Monster(string door)
	{
		// A bare object tagged "Monster" with a stopped NavMeshAgent and a BoxCollider, moved to
		// the door collider's min corner so the two overlap.
		GameObject monster = new GameObject("Monster");
		monster.tag = "Monster";
		monster.AddComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
		monster.AddComponent<BoxCollider>();
		monster.transform.position = Host.Find(door).GetComponent<Collider>().bounds.min;
	}

	[Fact]
	public void LockedDoorsRefuseMonstersBreakOnlyUnlockedOnesAndTheEndgameTakesOnlyItsDoors()
	{
		Play();
		Use("CodeDoor");
		Assert.Equal("Locked", Prompt);
		Monster("PlainDoor");
		Monster("KeyDoor");
		// ten seconds of pushing, then the camera's shake dies down
		Host.Wait(12);
		// The unlocked plain door is replaced by its debris prefab, while the locked key door is
		// still there.
		Assert.Null(Host.Find("PlainDoor"));
		Assert.NotNull(Host.Find("DoorDebris(Clone)"));
		Assert.NotNull(Host.Find("KeyDoor"));

		// With isEndgame set, the key door shows no key prompt, and the level door still starts
		// its transition.
		Player.isEndgame = true;
		Use("KeyDoor");
		Assert.DoesNotContain("KeyPrompt", Host.Show());
		Use("LevelDoor");
		Assert.True(Player.playerMoveComponent.movementLocked);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheKeypadsCodeOpensItsDoorAndAWrongCodeStartsOver()
	{
		Play();
		Use("Keypad");
		Assert.NotNull(Host.Find("DoorCode"));
		// A wrong four-digit code puts the display back to 0000 and saves nothing for UID 205.
		foreach (char digit in "1234")
			Host.Press("DoorCode", "ButtonPressed", digit.ToString());
		Assert.Contains("DoorCodeText: 0000", Host.Show());
		Assert.Equal(-1, Saved(205));
		// The right code closes the panel and saves 2 for the keypad (205) and 1 for its door
		// (206).
		foreach (char digit in "1987")
			Host.Press("DoorCode", "ButtonPressed", digit.ToString());
		Assert.Null(Host.Find("DoorCode"));
		Assert.Equal(2, Saved(205));
		Assert.Equal(1, Saved(206));
		Host.Wait(1);
		Assert.InRange(Host.Find("CodeDoor").transform.localEulerAngles.z, 270, 275);
		// Once solved, the keypad no longer opens its panel.
		Use("Keypad");
		Assert.Null(Host.Find("DoorCode"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void DrawersOpenToTheirItemsTheLeverFiresOnceAndTheLightToggles()
	{
		Play();
		// The first tap opens the drawer without taking the lighter (UID 210 becomes 1); the
		// second tap picks the lighter up. The dynamite drawer (212) works the same way.
		Use("Lighter", 270);
		Assert.False(Carried("Lighter"));
		Host.Wait(0.3f);
		Assert.Equal(1, Saved(210));
		Use("Lighter", 270);
		Assert.True(Carried("Lighter"));
		Use("Dynamite", 270, 0.3f);
		Assert.Equal(1, Saved(212));
		Use("Dynamite", 270);
		Assert.True(Carried("Dynamite"));

		// The lever shows its message only the first time; the second pull, 2 s later, leaves no
		// prompt.
		Use("Lever", 90);
		Assert.Equal("Somewhere, a gate grinds open...", Prompt);
		Host.Wait(2);
		Use("Lever", 90);
		Assert.Equal("", Prompt);

		Light bulb = Host.Find("HangingLightBulb").GetComponent<Light>();
		// Each tap flips the bulb's Light and swaps in the "lamp_off" material when it goes off.
		Use("HangingLight", 90);
		Assert.False(bulb.enabled);
		Assert.Equal("lamp_off", Host.Find("HangingLight").GetComponent<MeshRenderer>().material.name);
		Use("HangingLight", 90);
		Assert.True(bulb.enabled);

		// A lamp whose sound and glow are left for its start to find still sounds and glows.
		Transform hanging = Host.Find("HangingLight").transform;
		// The copy starts with no AudioSource and no base material set, so its start has to find
		// them.
		HangingLight lamp = Object.Instantiate(hanging.GetComponent<HangingLight>(), hanging.position, hanging.rotation);
		lamp.audioSource = null;
		lamp.baseMaterial = null;
		Host.Wait(0.1f);
		Assert.Equal(1, lamp.GetComponent<MeshRenderer>().material.GetFloat("_HighlightGlow"));
		int played = lamp.GetComponent<AudioSource>().played.Count;
		lamp.Interact();
		Assert.Equal(played + 1, lamp.GetComponent<AudioSource>().played.Count);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// The precision arguments round to 1 and 3 decimals, so the doors must be at 270° and the
	/// drawer slid out to x = -7.
	/// </summary>
	static void AssertDoorsDrawerAndKeypadKept()
	{
		Assert.Equal(270, Host.Find("PlainDoor").transform.localEulerAngles.z, 1);
		Assert.Equal(270, Host.Find("CodeDoor").transform.localEulerAngles.z, 1);
		Assert.Equal(-7, Host.Find("Drawer").transform.localPosition.x, 3);
		Assert.True(Host.Find("Lighter").GetComponent<Collider>().enabled);
		Assert.Null(Host.Find("BrassKey"));
		Use("Keypad");
		Assert.Null(Host.Find("DoorCode"));
	}

	[Fact]
	public void DoorsDrawersAndTheKeypadComeBackOnReentryAndWhenContinuing()
	{
		Play();
		Use("PlainDoor", 0, 0.7f);
		Use("Drawer", 270, 0.4f);
		Use("Keypad");
		foreach (char digit in "1987")
			Host.Press("DoorCode", "ButtonPressed", digit.ToString());
		Use("BrassKey");
		ReEnter();
		AssertDoorsDrawerAndKeypadKept();

		// After Start(10) and 3 s, the active scene is again build index 2, with the same kept
		// state and the brass key still carried.
		Start(10);
		Host.Wait(3);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		AssertDoorsDrawerAndKeypadKept();
		Assert.True(Carried("Brass Key"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheMendedShovelDigsTheGrave()
	{
		Play();
		Use("Grave", 270);
		Assert.Equal("I need something to dig with...", Prompt);
		// The workbench needs the broken shovel; repairing it swaps "Broken Shovel" for "Shovel"
		// in the inventory.
		Use("Workbench", 90);
		Assert.Equal("I have nothing to repair...", Prompt);
		Use("BrokenShovel", 90);
		Use("Workbench", 90);
		Assert.Equal("Shovel Repaired", Prompt);
		Assert.True(Carried("Shovel"));
		Assert.False(Carried("Broken Shovel"));
		Use("Grave", 270);
		Assert.Equal("Digging hole...", Prompt);
		Assert.NotNull(Host.Find("ScrapbookNewEntry"));
		// Digging unlocks entry 3 of scrapbook page 2 and shows the new-entry notice.
		Assert.Equal(1, SaveState.main.coreGameData.scrapbookUnlockedPage2[3]);

		ReEnter();
		// After re-entry the dug hole is shown and the mound is gone.
		Assert.NotNull(Host.Find("GraveHole"));
		Assert.Null(Host.Find("GraveMound"));
		Assert.True(Carried("Shovel"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void DynamiteAndALighterBlowTheWall()
	{
		Play();
		Use("CrackedWall", 270);
		Assert.Equal("I need something to break this...", Prompt);
		// Each drawer item needs two taps, one to open the drawer and one to take the item.
		Use("Dynamite", 270, 0.3f);
		Use("Dynamite", 270);
		Use("CrackedWall", 270);
		Assert.Equal("I need a lighter...", Prompt);
		Use("Lighter", 270, 0.3f);
		Use("Lighter", 270);
		Use("CrackedWall", 270);
		// Planting uses up the dynamite and keeps the lighter; the bricks are gone 8.5 s later.
		Assert.Equal("Dynamite planted!", Prompt);
		Assert.False(Carried("Dynamite"));
		Assert.True(Carried("Lighter"));
		Assert.NotNull(Host.Find("CrackedWallBricks"));
		Host.Wait(8.5f);
		Assert.Null(Host.Find("CrackedWallBricks"));

		ReEnter();
		Assert.Null(Host.Find("CrackedWallBricks"));
		// After re-entry the wall stays blown, with its collider off.
		Assert.False(Host.Find("CrackedWall").GetComponent<Collider>().enabled);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheValveDrainsTheWaterAndWakesTheWailer()
	{
		Play();
		Use("ValvePipe", 90);
		Assert.Equal("Needs a valve...", Prompt);
		Use("Valve", 90);
		Use("ValvePipe", 90);
		Assert.Equal("Valve used", Prompt);
		Assert.False(Carried("Valve"));
		Host.Wait(3);
		// Three seconds after the valve is fitted, the water has dropped below y = -3, the barrier
		// is gone and the Wailer is present.
		Assert.True(Host.Find("FloodWater").transform.position.y < -3);
		Assert.Null(Host.Find("FloodBarrier"));
		Assert.NotNull(Host.Find("Wailer"));
		// out of the player's way for the rest of the sequence
		AiController.ai.DisableWailer();
		Host.Wait(2);
		// Two seconds later the Wailer tutorial shows; closing it lets radio 3 play.
		Assert.NotNull(Host.Find("TutorialWailer"));
		Host.Press("UI", "CloseTutorial");
		Host.Wait(3);
		Assert.Contains("RadioText: Radio 3: first line.", Host.Show());

		ReEnter();
		// After re-entry the water stays drained and the valve wheel stays on the pipe.
		Assert.Null(Host.Find("FloodWater"));
		Assert.NotNull(Host.Find("ValveWheel"));
		Assert.NotNull(Host.Find("Wailer"));
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// The order matters: the i-th socket filled triggers radio 10 + i, so Skull plays 10 and
	/// Pillar plays 13.
	/// </summary>
	static readonly string[] keys = { "Skull", "Book", "Sun", "Pillar" };

	[Fact]
	public void FourKeysInTheirSocketsOpenTheVaultEntrance()
	{
		Play();
		Use("SkullSocket", 270);
		Assert.Equal("I need a Skull Key", Prompt);
		foreach (string key in keys)
			Use(key + " Key", 90);
		for (int i = 0; i < 4; i++)
		{
			// The false entrance stays until the fourth key is in its socket; the 1.1 s wait lets
			// each radio line start.
			Assert.NotNull(Host.Find("FalseVaultEntrance"));
			Use(keys[i] + "Socket", 270, 1.1f);
			Assert.Contains("RadioText: Radio " + (10 + i) + ": first line.", Host.Show());
		}
		Assert.NotNull(Host.Find("VaultEntrance"));
		Assert.Null(Host.Find("FalseVaultEntrance"));

		ReEnter();
		Assert.NotNull(Host.Find("VaultEntrance"));
		// After re-entry the last socket shows its placed key instead of its hologram.
		Assert.NotNull(Host.Find("PillarSocketKey"));
		Assert.Null(Host.Find("PillarSocketHologram"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SwordsTurnedTo180_0_0_180SinkTheBookcase()
	{
		Play();
		// Sword1 saves 180 and Sword2 saves 0; the passage opens once Sword4 is turned, without
		// any tap on Sword3.
		Use("Sword1", 90, 1.2f);
		Assert.Equal(180, Saved(240));
		Use("Sword2", 90, 1.2f);
		Assert.Equal(0, Saved(241));
		Assert.Null(Host.Find("SecretPassage"));
		Use("Sword4", 90, 1.2f);
		Assert.NotNull(Host.Find("SecretPassage"));
		Host.Wait(2.1f);
		// About 2.1 s later the bookcase has sunk to y ≈ -5.0.
		Assert.Equal(-5.03f, Host.Find("Bookcase").transform.position.y, 1);
		// Once the passage is open, a tap on Sword3 records no state for UID 242.
		Use("Sword3", 90, 1.2f);
		Assert.Equal(-1, Saved(242));

		ReEnter();
		Host.Wait(0.1f);
		Assert.NotNull(Host.Find("SecretPassage"));
		// After re-entry the passage is back and Sword4's blade is restored to 180°.
		Assert.Equal(180, Host.Find("Sword4Blade").transform.eulerAngles.z, 1);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheWindowLoadsTheGardenAndTheEndgameDoorTheEnding()
	{
		Play();
		// The window loads build index 5.
		Use("BrokenWindow", 270, 2.2f);
		Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
		Host.Wait(2);
		// The endgame door refuses the player until isEndgame is set; then it loads build index 14
		// and reports progress on the endgame-failure achievement.
		Use("EndgameDoor", 270);
		Assert.Equal("I'm not ready to leave yet...", Prompt);
		Player.isEndgame = true;
		Use("EndgameDoor", 270, 4.5f);
		Assert.Equal(14, SceneManager.GetActiveScene().buildIndex);
		Assert.Contains(PlayGamesPlatform.Instance.progressReports, r => r.Key == "YOUR_ACHIEVEMENT_ID_ENDGAME_FAILURE");
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ALetterShowsThenAddsItsScrapbookEntryOnce()
	{
		Play();
		Use("Note", 90);
		Assert.NotNull(Host.Find("LetterPanel"));
		Assert.True(Player.playerMoveComponent.movementLocked);
		Host.Press("Scrapbook", "EndReadingLetter");
		Assert.False(Player.playerMoveComponent.movementLocked);
		// Closing the first reading unlocks the player and adds a scrapbook entry.
		Assert.NotNull(Host.Find("ScrapbookNewEntry"));
		Host.Wait(3.5f);
		// Reading the same note again after 3.5 s adds no new entry, and the note stays in the
		// world.
		Use("Note", 90);
		Host.Press("Scrapbook", "EndReadingLetter");
		Assert.Null(Host.Find("ScrapbookNewEntry"));
		Assert.NotNull(Host.Find("Note"));

		Host.Wait(0.3f);
		Use("Letter", 270);
		// This letter is removed as soon as it is opened.
		Assert.Null(Host.Find("Letter"));
		Host.Press("Scrapbook", "EndReadingLetter");
		Assert.NotNull(Host.Find("ScrapbookNewEntry"));
		Host.Press("UI", "ToggleInventory", "true");
		Host.Press("UI", "ActivateScrapbook");
		// Page 0 now holds entries 1 and 2 and no entry 3.
		Assert.NotNull(Host.Find("ScrapbookPage0Entry1"));
		Assert.NotNull(Host.Find("ScrapbookPage0Entry2"));
		Assert.Null(Host.Find("ScrapbookPage0Entry3"));
		Host.Press("UI", "DeactivateScrapbook");
		Host.Press("UI", "ToggleInventory", "true");

		Host.Wait(0.3f);
		ReEnter();
		// After re-entry the letter stays taken and the note stays.
		Assert.Null(Host.Find("Letter"));
		Assert.NotNull(Host.Find("Note"));

		// A letter bound to no entry ends through the letter too: a tap in its cooldown doesn't reopen it.
		Host.Find("Note").GetComponent<ReadLetter>().unlockScrapbookPage = -1;
		Use("Note", 90);
		Host.Press("Scrapbook", "EndReadingLetter");
		// The 0.25 s wait falls inside the letter's cooldown, so the tap that follows must not
		// reopen the panel.
		Host.Wait(0.25f);
		Host.Tap("Note");
		Assert.Null(Host.Find("LetterPanel"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheSecretLetterAppearsWithAllFourKeysAndLeadsToTheDream()
	{
		Play();
		foreach (string key in keys)
			Use(key + " Key", 90);
		// The secret letter is absent while the four keys are picked up and shows only after
		// re-entry.
		Assert.Null(Host.Find("SecretLetter"));
		ReEnter();
		Use("SecretLetter", 270);
		// Reading it brings the key unlock count back to 0, and 5.7 s later build index 11 is
		// loaded.
		Assert.Equal(0, SaveState.main.GetKeyUnlockCount());
		Host.Wait(5.7f);
		Assert.Equal(11, SceneManager.GetActiveScene().buildIndex);
		Assert.Null(Host.Find("SecretLetter"));
		Assert.Empty(Engine.exceptions);
	}
}
