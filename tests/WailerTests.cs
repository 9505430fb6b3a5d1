/*
 * Wakes the level's wailer at chosen spots and checks its speeds, destinations and grabs, plus the
 * sanity drain while it is watched. State is read straight from AiController.ai and the player's
 * vitals.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The wailer of the level and the player's sanity.</summary>
public class WailerTests : GameTest
{
	static Wailer Wailer { get { return AiController.ai.wailer; } }

	/// <summary>Wakes the wailer at a spot of the room, as the valve does.</summary>
	static void Wake(float x, float z)
	{
		Wailer.transform.position = new Vector3(x, 0, z);
		AiController.ai.ActivateWailer();
	}

	static float Sanity { get { return Player.playerVitalsComponent.currentSanity; } }

	[Fact]
	public void TheWailerFreezesWhileWatchedChasesWhenNotAndItsGrabRestartsTheLevel()
	{
		Start(0);
		Host.Wait(0.1f);
		Host.Press("MainMenu", "StartGame");
		Host.Wait(4);
		Player.LoadLevel(2, 0, 1);
		Host.Wait(3);
		var loaded = new List<int>();
		// Recording starts after level 2 is up, so the list holds only the grab's reload.
		SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.buildIndex);

		// Woken in view at (0, 12), the wailer holds its place. A 600 px swipe turns the player
		// away, and it chases at 6.5 and grabs within 2 s. After the grab, walking no longer moves
		// the player.
		Wake(0, 12);
		Host.Wait(1);
		Assert.True(Wailer.transform.position.z > 11.8f);
		Host.Swipe(600, 0);
		Host.Wait(0.5f);
		Assert.Equal(6.5f, Wailer.agent.speed);
		Host.Wait(2);
		Assert.True(Player.beingGrabbedByWailer);
		Assert.Null(Host.Find("Controls"));
		Vector3 grabbedAt = Player.transform.position;
		Host.Walk(0, 1, 1);
		Assert.Equal(grabbedAt, Player.transform.position);

		// Eleven seconds after the grab, the level has reloaded through scenes 16 and 10 back to
		// 2, with the player at the origin.
		Host.Wait(7);
		Assert.NotNull(Host.Find("TransitionImage"));
		Host.Wait(4);
		Assert.Equal(new[] { 16, 10, 2 }, loaded);
		Assert.False(Player.beingGrabbedByWailer);
		Assert.Contains("player at 0.0 1.0 0.0", Host.Show());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void DoubleSpeedAndTheMultiplierQuickenTheChaseAndUnseenItOnlySearches()
	{
		Start(13);
		Host.Wait(3);
		// Double speed gives 7.5, and the multiplier scales it to 7.5 × 2 = 15. Out of view at
		// (25, 25), the speed drops to 4.6 while the destination stays the player's position.
		SaveState.main.coreGameData.wailerIsDoubleSpeed = 1;
		Wake(0, -15);
		Host.Wait(0.1f);
		Assert.Equal(7.5f, Wailer.agent.speed);
		Wailer.speedMultiplier = 2;
		Host.Wait(0.1f);
		Assert.Equal(15, Wailer.agent.speed);

		Wailer.speedMultiplier = 1;
		Place(25, 25);
		Host.Wait(0.1f);
		Assert.Equal(4.6f, Wailer.agent.speed);
		Assert.Equal(Player.transform.position, Wailer.agent.destination);
	}

	[Fact]
	public async Task UnseenItPausesAtAPathPointThenWalksToAnotherOrWaitsAtItsOnlyOne()
	{
		Start(13);
		Host.Wait(3);
		Place(25, 25);
		// The wailer stays on point 0 at 3 s and has picked another by 5.2 s.
		AiController.ai.currentPathPoint = 0;
		Wake(-15, -15);
		Host.Wait(3);
		Assert.Equal(0, AiController.ai.currentPathPoint);
		Host.Wait(2.2f);
		Assert.NotEqual(0, AiController.ai.currentPathPoint);

		// With one point it keeps that point as destination. The 30 s timeout fails the test
		// instead of hanging if the 12 s wait never returns.
		AiController.ai.pathPoints = new[] { AiController.ai.pathPoints[0] };
		AiController.ai.currentPathPoint = 0;
		await Task.Run(() => Host.Wait(12)).WaitAsync(TimeSpan.FromSeconds(30));
		Assert.Equal(new Vector3(-15, 0, -15), Wailer.agent.destination);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AHiddenPlayerIsSparedWhileInterestIsUnder7AndAHalfAndInterestFades()
	{
		Start(13);
		Host.Wait(3);
		Place(-25.3f, 22.5f);
		Host.Tap("Closet");
		Host.Wait(3);
		Wake(-25, 18);
		// At interest 7 the wailer comes within 1.9 units but spares the player. Five seconds
		// later it walks its path at 1.6, and interest 10 brings a grab within 3 s.
		Wailer.interestInPlayer = 7;
		Host.Wait(2);
		Assert.True(Vector3.Distance(Wailer.transform.position, Player.transform.position) < 1.9f);
		Assert.False(Player.beingGrabbedByWailer);
		Assert.NotNull(Host.Find("ClosetLeaveButton"));

		Host.Wait(5);
		Assert.Equal(1.6f, Wailer.agent.speed);
		Assert.Equal(AiController.ai.GetPath(), Wailer.agent.destination);

		Wailer.interestInPlayer = 10;
		Host.Wait(3);
		Assert.True(Player.beingGrabbedByWailer);
		Assert.Null(Host.Find("ClosetLeaveButton"));
	}

	[Fact]
	public void WatchingTheWailerDrainsSanityWithWarningsUntilItTakesThePlayer()
	{
		Start(13);
		Host.Wait(3);
		// Sanity is 83 to 86 after 2 s of watching, a drain of about 7 to 8.5 per second. Warnings
		// follow by 6 s and 10.5 s, and the grab by 13 s.
		Wake(0, 10);
		Host.Wait(2);
		Assert.InRange(Sanity, 83, 86);
		Assert.Contains("SanityAmount: SANITY: 8", Host.Show());

		Host.Wait(4);
		Assert.Contains("GenericPrompt: Your sanity is running low!", Host.Show());
		Host.Wait(4.5f);
		Assert.Contains("GenericPrompt: YOU ARE ALMOST INSANE!", Host.Show());
		Assert.False(Player.beingGrabbedByWailer);
		Host.Wait(2.5f);
		Assert.True(Player.beingGrabbedByWailer);
		Assert.True(Vector3.Distance(Wailer.transform.position, Player.transform.position) < 1.9f);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void NoDrainWhileProtectedFrozenOnTheTabletOrLocked()
	{
		Start(13);
		Host.Wait(3);
		Wake(0, 10);
		// Items are used with the inventory open; protection holds 100 for 5 s but has run out by
		// 15 s.
		Host.Press("UI", "ToggleInventory", "true");
		Player.hudWeaponController.UseItem_SanityProtect();
		Host.Wait(5);
		Assert.Equal(100, Sanity);
		Host.Wait(10);
		Assert.True(Sanity < 100);

		float before = Sanity;
		Host.Press("UI", "ToggleInventory", "true");
		// The effigy freezes the wailer and holds sanity for 5 s. A second on the tablet, then a
		// second locked, also leave it unchanged.
		Player.hudWeaponController.UseItem_Effigy();
		Host.Wait(5);
		Assert.True(Wailer.frozenByEffigy);
		Assert.Equal(before, Sanity);
		Host.Wait(10);

		before = Sanity;
		UiController.ui.securityUp = true;
		Host.Wait(1);
		UiController.ui.securityUp = false;
		Player.playerMoveComponent.LockPlayer();
		Host.Wait(1);
		Assert.Equal(before, Sanity);
	}

	[Fact]
	public void TheHudShowsTheFortuneGainFadingAndTheVaultTimer()
	{
		Start(13);
		Host.Wait(3);
		Player.playerVitalsComponent.GrantFortune(250);
		// 125 s shows as 02:05, and the +250 text is nearly opaque at 0.1 s and faded by 1.2 s.
		UiController.ui.uiVitals.UpdateVaultTimer(125);
		Host.Wait(0.1f);
		string screen = Host.Show();
		Assert.Contains("FortuneAmount: FORTUNE: $250", screen);
		Assert.Contains("FortuneOffset: +250", screen);
		Assert.Contains("VaultTimer: 02:05", screen);
		Assert.True(Host.Find("FortuneOffset").GetComponent<UnityEngine.UI.Text>().color.a > 0.8f);
		Host.Wait(1.1f);
		Assert.True(Host.Find("FortuneOffset").GetComponent<UnityEngine.UI.Text>().color.a <= 0);
	}
}
