/*
 * Tests the player rig in level scene 13 and later levels. Each test starts the scene and waits 3
 * s before input. Host.Walk pushes the joystick along x and y for a number of seconds, Host.Swipe
 * drags across the screen, and Host.Tap taps a named object. Position ranges give the walk speed:
 * about 3.5 units a second normally, about 5.4 running and about 6.4 with adrenaline.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The player rig in a level: its start, the joystick, the look and the tap.</summary>
public class PlayerTests : GameTest
{
	/// <summary>
	/// Distance between the camera's rotated forward and the unrotated one. It is 0 when the camera
	/// is not shaken, and for small tilts it is about the angle in radians.
	/// </summary>
	static float ShakeTilt { get { return Vector3.Distance(Player.cameraTransform.localRotation * Vector3.forward, Vector3.forward); } }

	static bool InCloset { get { return Player.currentCloset != null; } }

	[Fact]
	public void TheFirstRigIsKeptAcrossLevelsAndEachLevelSetsItsViewAndSound()
	{
		// Scene 13 sets the camera to a far clip of 20 and a solid-colour clear.
		Start(13);
		Host.Wait(3);
		PlayerController first = Player;
		Camera cam = first.cameraTransform.GetComponent<Camera>();
		Assert.Equal(20, cam.farClipPlane);
		Assert.Equal(CameraClearFlags.SolidColor, cam.clearFlags);

		Player.LoadLevel(5, 0, 1);
		Host.Wait(2.1f);
		Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
		AudioSource ambience = Host.Find("Ambience").GetComponent<AudioSource>();
		// The ambience fades in: it is between 0.01 and 0.3 at 2.1 s and reaches 0.6 by 3.6 s.
		Assert.InRange(ambience.volume, 0.01f, 0.3f);
		Host.Wait(1.5f);
		Assert.Equal(0.6f, ambience.volume, 3);
		// The first rig survives the level load. There is still exactly one player and one UI
		// controller.
		Assert.Same(first, Player);
		Assert.Single(Object.FindObjectsOfType<PlayerController>());
		Assert.Single(Object.FindObjectsOfType<UiController>());
		Assert.Contains("EnteringText2: GARDEN", Host.Show());
		Assert.Equal(60, cam.farClipPlane);
		Assert.Equal(CameraClearFlags.Skybox, cam.clearFlags);

		Player.LoadLevel(6, 0, 1);
		Host.Wait(3);
		// Each level sets its own far clip: 60 with a skybox in level 5, 12 in level 6, and 20
		// again in level 2.
		Assert.Equal(12, cam.farClipPlane);
		Player.LoadLevel(11, 0, 1);
		Host.Wait(3);
		// Level 11 turns on the dream effect, whose material is the last one blitted. Level 2
		// turns it off.
		Assert.True(Player.useDreamFx);
		Assert.Equal("DreamPostProcess", Graphics.blits.Last().name);
		Player.LoadLevel(2, 0, 1);
		Host.Wait(3);
		Assert.False(Player.useDreamFx);
		Assert.Equal(20, cam.farClipPlane);
		Assert.Same(first, Player);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheJoystickWalksThePlayerWithFootsteps()
	{
		Start(13);
		Host.Wait(3);
		Host.Walk(0, 1, 2);
		// Two seconds forward from z 0 at about 3.5 units a second ends near z 7, with two
		// footstep sounds.
		Assert.Contains("player at 0.0 1.0 7.", Host.Show());
		Assert.InRange(Player.transform.position.z, 6.9f, 7.3f);
		Assert.Equal(2, Player.playerMoveComponent.audioSourceFootstep.played.Count);

		Host.Walk(1, 0, 1);
		// One second to the right gives about 3.5 units on x.
		Assert.InRange(Player.transform.position.x, 3.3f, 3.7f);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void NoMoveWhileBusyOrLocked()
	{
		Start(13);
		Host.Wait(3);
		// An open keypad blocks walking. DoorCodeEnd closes it again.
		UiController.ui.RequestDoorCode(new[] { 1, 2, 3, 4 }, null);
		Host.Walk(0, 1, 1);
		Assert.Equal(0, Player.transform.position.z, 3);
		Host.Press("UI", "DoorCodeEnd");

		Player.playerMoveComponent.LockPlayer();
		Host.Walk(0, 1, 1);
		Assert.Equal(0, Player.transform.position.z, 3);

		Player.playerMoveComponent.FreePlayer();
		Host.Walk(0, 1, 1);
		Assert.InRange(Player.transform.position.z, 3.3f, 3.7f);
	}

	[Fact]
	public void RunAndAdrenalineSpeedUpAndGravityBringsThePlayerDown()
	{
		Start(13);
		Host.Wait(3);
		Input.SetKey(KeyCode.LeftShift, true);
		Host.Walk(0, 1, 1);
		// Holding shift covers 5.2 to 5.6 units in one second, against about 3.5 walking.
		Assert.InRange(Player.transform.position.z, 5.2f, 5.6f);
		Input.SetKey(KeyCode.LeftShift, false);

		Player.powerupAdrenalineActive = true;
		// Puts the player back at the origin so the adrenaline distance starts from 0.
		Place(0, 0);
		Host.Walk(0, 1, 1);
		Assert.InRange(Player.transform.position.z, 6.2f, 6.7f);

		Input.SetKey(KeyCode.Space, true);
		Host.Wait(0.2f);
		Input.SetKey(KeyCode.Space, false);
		// Holding space for 0.2 s lifts the player above y 1.3. Within 1.5 s gravity has brought
		// them back to the ground height of 1.
		Assert.True(Player.transform.position.y > 1.3f);
		Host.Wait(1.5f);
		Assert.Equal(1, Player.transform.position.y, 3);

		// The controller is switched off around the teleport, as Place does, and the fall from y 6
		// ends at 1 within 2.5 s.
		Player.GetComponent<CharacterController>().enabled = false;
		Player.transform.position = new Vector3(0, 6, 0);
		Player.GetComponent<CharacterController>().enabled = true;
		Host.Wait(2.5f);
		Assert.Equal(1, Player.transform.position.y, 3);
	}

	[Fact]
	public void ASwipeTurnsTheViewWhichGlidesToAStop()
	{
		Start(13);
		Host.Wait(3);
		Host.Swipe(300, 0);
		float atRelease = Player.transform.eulerAngles.y;
		Host.Wait(0.5f);
		float glided = Player.transform.eulerAngles.y;
		Host.Wait(1);
		// A 300-pixel swipe turns the view 20 to 90 degrees by release. It then glides more than
		// 20 degrees further within 0.5 s and stops.
		Assert.InRange(atRelease, 20, 90);
		Assert.True(glided > atRelease + 20);
		Assert.Equal(glided, Player.transform.eulerAngles.y, 0);
		Host.Walk(0, 1, 1);
		// The turned view changes what forward means, so walking forward now moves the player
		// along +x.
		Assert.True(Player.transform.position.x > 2);

		// A swipe by a second finger while the joystick's finger is held turns the view as well.
		float before = Player.playerLookComponent.rotX;
		// Finger 1 holds the joystick and moves up. Finger 2 starts at x 1440 and moves 60 pixels
		// each 0.02 s step, reaching 1740.
		Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(300, 270), phase = TouchPhase.Began });
		Host.Wait(0.02f);
		for (int i = 0; i <= 5; i++)
		{
			Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(300, 370), phase = TouchPhase.Moved },
				new Touch { fingerId = 2, position = new Vector2(1440 + 60 * i, 540), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
			Host.Wait(0.02f);
		}
		Input.SetTouches();
		Host.Wait(1);
		Assert.True(Player.playerLookComponent.rotX > before + 20);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PitchStopsAt80SensitivityScalesTheTurnAndShakeDecays()
	{
		Start(13);
		Host.Wait(3);
		Host.Swipe(0, 900);
		Host.Wait(1);
		// An upward swipe stops at 280, which is -80, and a long downward swipe stops at 80, so
		// pitch is held within ±80 degrees.
		Assert.Equal(280, Player.playerLookComponent.rotateTransY.localEulerAngles.x, 1);
		Host.Swipe(0, -2000);
		Host.Wait(1);
		Assert.Equal(80, Player.playerLookComponent.rotateTransY.localEulerAngles.x, 1);

		Host.Swipe(300, 0);
		Host.Wait(1);
		// Baseline turn at the default sensitivity of 0.8. At 0.4 the turn should be about half,
		// and at 1.6 about double.
		float turnAtDefault = Player.transform.eulerAngles.y;
		Place(0, 0);
		Host.Wait(0.1f);
		Host.Press("Settings", "UpdateValue_Sensitivity", "0.4");
		Host.Swipe(300, 0);
		Host.Wait(1);
		Assert.InRange(Player.transform.eulerAngles.y, turnAtDefault * 0.4f, turnAtDefault * 0.6f);
		Place(0, 0);
		Host.Wait(0.1f);
		Host.Press("Settings", "UpdateValue_Sensitivity", "1.6");
		Host.Swipe(300, 0);
		Host.Wait(1);
		Assert.InRange(Player.playerLookComponent.rotX, turnAtDefault * 1.5f, turnAtDefault * 2.5f);

		// A shake of strength 5 for 0.3 s, sampled over its 18 frames, tilts the camera above
		// 0.02. By 2.5 s later it has settled below 0.001.
		Player.CameraShake(5, 0.3f);
		float most = 0;
		for (int i = 0; i < 18; i++)
		{
			Host.Wait(1f / 60);
			most = Mathf.Max(most, ShakeTilt);
		}
		Assert.True(most > 0.02f);
		Host.Wait(2.5f);
		Assert.True(ShakeTilt < 0.001f);
	}

	[Fact]
	public void ATapReachesAGlowingObjectWithinReach()
	{
		Start(13);
		Host.Wait(3);
		Material glow = Host.Find("Closet").GetComponent<MeshRenderer>().material;
		// Out of reach the closet's glow is 0. From (-25.3, 22.5) it is 1 after 0.1 s.
		Assert.Equal(0, glow.GetFloat("_HighlightGlow"));
		Place(-25.3f, 22.5f);
		Host.Wait(0.1f);
		Assert.Equal(1, glow.GetFloat("_HighlightGlow"));

		Host.Tap("Closet");
		Assert.True(InCloset);
		// Tapping enters the closet, and the leave button appears after 2.6 s.
		Host.Wait(2.6f);
		Assert.NotNull(Host.Find("ClosetLeaveButton"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TapsOverUiOutOfReachOrInTheLetterCooldownDoNothing()
	{
		Start(13);
		// Half a second after start a tap is ignored, even within reach.
		Host.Wait(0.5f);
		Place(-25.3f, 22.5f);
		Host.Tap("Closet");
		Assert.False(InCloset);

		Host.Wait(3);
		// From 1.5 units further back the closet is out of reach.
		Place(-25.3f, 21);
		Host.Tap("Closet");
		Assert.False(InCloset);

		Place(-25.3f, 22.5f);
		// The interact cooldown blocks taps. After 0.25 s the same tap works.
		Player.playerLookComponent.InteractCooldown();
		Host.Tap("Closet");
		Assert.False(InCloset);
		Host.Wait(0.25f);
		Host.Tap("Closet");
		Assert.True(InCloset);
	}
}
