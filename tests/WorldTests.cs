using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The world's objects in the level: doors, keypad, drawers, lever, light, quests and letters.</summary>
public class WorldTests : GameTest
{
	static PlayerController Player { get { return PlayerController.main; } }

	/// <summary>Starts a run in level 1, past its fade-in.</summary>
	void Play()
	{
		Start(1);
		Host.Wait(3);
	}

	/// <summary>Puts the player a little way off the object, looking at it along the yaw, as the game's teleports place it.</summary>
	static void StandBy(string name, float yaw, float distance = 1.8f)
	{
		Vector3 target = Host.Find(name).GetComponent<Collider>().bounds.min / 2 + Host.Find(name).GetComponent<Collider>().bounds.max / 2;
		Quaternion turn = Quaternion.Euler(0, yaw, 0);
		// a hair to the left, so the object is seen on the right half of the screen, away from the joystick
		Vector3 spot = target - turn * Vector3.forward * distance - turn * Vector3.right * 0.02f;
		Player.GetComponent<CharacterController>().enabled = false;
		Player.transform.position = new Vector3(spot.x, 1, spot.z);
		Player.transform.eulerAngles = new Vector3(0, yaw, 0);
		Player.playerLookComponent.SetRotation(new Vector3(0, yaw, 0));
		Player.GetComponent<CharacterController>().enabled = true;
	}

	/// <summary>Walks up to the object and taps it.</summary>
	static void Use(string name, float yaw = 0, float wait = 0.1f)
	{
		StandBy(name, yaw);
		Host.Tap(name);
		Host.Wait(wait);
	}

	/// <summary>The state the game keeps for the object of that UID (-1: none).</summary>
	static int Saved(int uid)
	{
		int i = System.Array.IndexOf(SaveState.main.coreGameData.interactiveUID, uid);
		return i < 0 ? -1 : SaveState.main.coreGameData.interactiveState[i];
	}

	static bool Carried(string itemName) { return Inventory.main.TryFindItem(itemName) != null; }

	static string Prompt { get { return UiController.ui.uiGenericPrompt.gameObject.activeSelf ? UiController.ui.uiGenericPrompt.text : ""; } }

	/// <summary>Leaves through the level door and comes back into the room of level 2: the level's state is saved and restored.</summary>
	static void ReEnter()
	{
		Use("LevelDoor", 0, 4.5f);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void TheBrassKeyUnlocksItsDoorAndIsSpent()
	{
		Play();
		Use("KeyDoor");
		Assert.Contains("KeyPrompt: Needs key...", Host.Show());
		Host.Wait(1.1f);
		Use("BrassKey");
		Assert.True(Carried("Brass Key"));
		Use("KeyDoor");
		Assert.Contains("GenericPrompt: Door unlocked...", Host.Show());
		Assert.False(Carried("Brass Key"));
		Host.Wait(2);
		Assert.Equal(2, Saved(204));
		Assert.InRange(Host.Find("KeyDoor").transform.localEulerAngles.z, 270, 275);
		Use("KeyDoor", 0, 1);
		Assert.Equal(1, Saved(204));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void LevelDoorsLoadTheirLevelThroughTheDoorOrAtticTransition()
	{
		Play();
		Use("LevelDoor", 0, 0.7f);
		Assert.True(Player.playerMoveComponent.movementLocked);
		Host.Wait(3.8f);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
		Assert.Contains("EnteringText2: GREAT HALL", Host.Show());
		Assert.True(System.IO.File.Exists(dataFolder + "/gamesave.dat"));
		Assert.Equal(2, SaveState.main.coreGameData.currentLevel);

		Host.Wait(2);
		Use("AtticDoor", 0, 4.5f);
		Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal("open", Player.transitionAtticDoor.GetComponent<TransitionAttic>().door.lastPlayed);
		Assert.Contains("EnteringText2: ATTIC", Host.Show());
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>A monster leaning on the door, standing still.</summary>
	static void Monster(string door)
	{
		GameObject monster = new GameObject("Monster");
		monster.tag = "Monster";
		monster.AddComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
		monster.AddComponent<BoxCollider>();
		monster.transform.position = Host.Find(door).GetComponent<Collider>().bounds.min;
	}

	[Fact]
	public void LockedDoorsRefuseMonstersBreakOnlyUnlockedOnesAndTheEndgameIgnoresPlainDoors()
	{
		Play();
		Use("CodeDoor");
		Assert.Equal("Locked", Prompt);
		Monster("PlainDoor");
		Monster("KeyDoor");
		Host.Wait(10.5f);
		Assert.Null(Host.Find("PlainDoor"));
		Assert.NotNull(Host.Find("DoorDebris(Clone)"));
		Assert.NotNull(Host.Find("KeyDoor"));

		Player.isEndgame = true;
		Use("KeyDoor");
		Assert.DoesNotContain("KeyPrompt", Host.Show());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheKeypadsCodeOpensItsDoorAndAWrongCodeStartsOver()
	{
		Play();
		Use("Keypad");
		Assert.NotNull(Host.Find("DoorCode"));
		foreach (char digit in "1234")
			Host.Press("DoorCode", "ButtonPressed", digit.ToString());
		Assert.Contains("DoorCodeText: 0000", Host.Show());
		Assert.Equal(-1, Saved(205));
		foreach (char digit in "1987")
			Host.Press("DoorCode", "ButtonPressed", digit.ToString());
		Assert.Null(Host.Find("DoorCode"));
		Assert.Equal(2, Saved(205));
		Assert.Equal(1, Saved(206));
		Host.Wait(1);
		Assert.InRange(Host.Find("CodeDoor").transform.localEulerAngles.z, 270, 275);
		Use("Keypad");
		Assert.Null(Host.Find("DoorCode"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void DrawersOpenToTheirItemsTheLeverFiresOnceAndTheLightToggles()
	{
		Play();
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

		Use("Lever", 90);
		Assert.Equal("Somewhere, a gate grinds open...", Prompt);
		Host.Wait(2);
		Use("Lever", 90);
		Assert.Equal("", Prompt);

		Light bulb = Host.Find("HangingLightBulb").GetComponent<Light>();
		Use("HangingLight", 90);
		Assert.False(bulb.enabled);
		Assert.Equal("lamp_off", Host.Find("HangingLight").GetComponent<MeshRenderer>().material.name);
		Use("HangingLight", 90);
		Assert.True(bulb.enabled);
		Assert.Empty(Engine.exceptions);
	}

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

		Start(10);
		Host.Wait(3);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		AssertDoorsDrawerAndKeypadKept();
		Assert.True(Carried("Brass Key"));
		Assert.Empty(Engine.exceptions);
	}
}
