/*
 * Drives level scene 1 through Host and checks pick-ups, the inventory and storage panels, and
 * power-ups used from the HUD. Each test starts the level, waits 3 s, then takes items with Take,
 * which stands the player beside an object and taps it. Results are read back through Slots, which
 * gives each inventory slot's item name, and through Data, the live save data. Panel actions go
 * through Host.Press with the "UI" target, a method name and an optional string argument. Most
 * tests end by asserting that no script threw.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using Xunit;

/// <summary>Pick-ups, the inventory panel, the storage box and the items used on the HUD with their power-ups.</summary>
public class ItemTests : GameTest
{
	/// <summary>
	/// Save data is read live, so pick-ups, key states and box contents show up here right after
	/// the tap that caused them.
	/// </summary>
	static SaveState.GameData Data { get { return SaveState.main.coreGameData; } }
	/// <summary>
	/// An empty slot maps to null, so a whole row such as { "Effigy", "Skull Key", null } can be
	/// compared in one assertion.
	/// </summary>
	static string[] Slots { get { return Inventory.main.items.Select(i => i == null ? null : i.itemName).ToArray(); } }

	/// <summary>Stands the player before an object of the item shelf (x 5), facing it, and taps it.</summary>
	static void Take(string name)
	{
		// Yaw 90 faces +x, toward the shelf at x 5, from 2 units away. For an object at z 10 the
		// player stands at (3, 1, 10.4).
		Place(3, Host.Find(name).transform.position.z + 0.4f, 90);
		Host.Tap(name);
	}

	/// <summary>
	/// The order matters: the panel is opened first, then a slot is selected, and InventoryUseItem
	/// acts on whichever slot is selected.
	/// </summary>
	static void UseFromInventory(int slot)
	{
		Host.Press("UI", "ToggleInventory", "true");
		Host.Press("UI", "ItemButtonClicked", slot.ToString());
		Host.Press("UI", "InventoryUseItem");
	}

	/// <summary>
	/// A slot's icon is named "icon_" plus the item name, and an empty slot shows "no_item".
	/// </summary>
	static string Icon(string slot) { return Host.Find(slot).GetComponent<Image>().overrideSprite.name; }

	[Fact]
	public void ATappedItemGoesToTheFirstFreeSlotOnThePlayerAndMajorKeysUnlock()
	{
		Start(1);
		// A tap sent 0.5 s after start does nothing (see PlayerTests), so every test here waits 3
		// s before acting.
		Host.Wait(3);
		Take("Effigy");
		Take("Skull Key");
		// Only the first three slots are compared. Items fill the lowest free slot in the order
		// they were taken.
		Assert.Equal(new[] { "Effigy", "Skull Key", null }, Slots.Take(3));
		Item effigy = Inventory.main.items[0];
		// The item is not destroyed. It is reparented to the player and deactivated, so Host.Find
		// no longer sees it.
		Assert.Same(Player.transform, effigy.transform.parent);
		Assert.False(effigy.gameObject.activeSelf);
		Assert.Null(Host.Find("Effigy"));
		Assert.Contains(103, Data.itemsPickedUp);
		Assert.Contains("pickup_Effigy", AudioController.main.channelUi.played.Select(c => c.name));
		// The Skull Key alone does not double the wailer's speed. That only happens once the Sun
		// Key is also taken.
		Assert.Equal(1, Data.keySkullState);
		Assert.Equal(0, Data.wailerIsDoubleSpeed);

		Take("Sun Key");
		Assert.Equal(1, Data.wailerIsDoubleSpeed);
		Assert.Equal(2, PlayGamesPlatform.Instance.increments.Count(p => p.Key == "YOUR_ACHIEVEMENT_ID_IMPOSSIBLE_SCAVENGER"));
		Assert.Contains(PlayGamesPlatform.Instance.progressReports, p => p.Key == "YOUR_ACHIEVEMENT_ID_KEY4_FOUND");
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheInventoryShowsAnItemAndUsesOrDropsIt()
	{
		Start(1);
		Host.Wait(3);
		Take("Sani-T");
		Take("Old Key");
		Take("Effigy");
		Player.playerVitalsComponent.UpdateSanity(50);
		// A door-code keypad is raised first so the test can show that opening the inventory
		// closes it.
		UiController.ui.RequestDoorCode(new[] { 1, 2, 3, 4 }, null);
		Host.Press("UI", "ToggleInventory", "true");
		Assert.False(UiController.ui.keypadUp);
		Assert.NotNull(Host.Find("InventoryPanel"));
		Assert.Null(Host.Find("Joystick"));
		// Slot 1 holds the Old Key because it was the second item taken.
		Assert.Equal("icon_Old Key", Icon("InventorySlot1"));

		Host.Press("UI", "ItemButtonClicked", "1");
		Assert.Contains("ItemTitle: Old Key", Host.Show());
		Assert.Contains("ItemDescription: An old key.", Host.Show());
		Assert.NotNull(Host.Find("ButtonUse"));
		// The Old Key cannot be used here: a prompt appears and the key stays in its slot.
		Host.Press("UI", "InventoryUseItem");
		Assert.Contains("InventoryPrompt: Cannot use this...", Host.Show());
		Assert.Equal("Old Key", Slots[1]);

		Host.Press("UI", "ItemButtonClicked", "2");
		Assert.NotNull(Host.Find("ButtonDrop"));
		Host.Press("UI", "InventoryDropItem");
		// A dropped item lands one unit below the player's position, which is y 0 since Place puts
		// the player at y 1.
		Assert.Equal(Player.transform.position - Vector3.up, Host.Find("Effigy").transform.position);
		Assert.Null(Slots[2]);
		Assert.Equal("no_item", Icon("InventorySlot2"));

		Host.Press("UI", "ItemButtonClicked", "0");
		// Sanity was set to 50, so reading 80 afterwards means the Sani-T added 30. Using the item
		// also closes the panel.
		Host.Press("UI", "InventoryUseItem");
		Assert.Contains("InventoryPrompt: Item Used", Host.Show());
		Assert.Contains("sanity 80", Host.Show());
		Assert.Null(Slots[0]);
		Assert.Null(Host.Find("InventoryPanel"));
		// The joystick comes back after about 3 s, so 3.1 s is waited.
		Host.Wait(3.1f);
		Assert.NotNull(Host.Find("Joystick"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheStorageBoxTakesAnItemToItsPageGivesItBackAndReArmsAfterClosing()
	{
		Start(1);
		Host.Wait(3);
		Take("Effigy");
		// the box already holds a page of keys, as a saved game would
		for (int i = 0; i < 4; i++)
			Data.itemsInStorageBox[i] = "Old Key";
		// Indexes 0 to 3 are filled, and the box opens on page 1 of 8. StorageSlot3 shows index 3,
		// which means each page holds four indexes.
		Take("StorageBox");
		Assert.Contains("InventoryHeader: STORAGE BOX", Host.Show());
		Assert.Contains("StoragePage: PAGE 1/8", Host.Show());
		Assert.Null(Host.Find("Joystick"));
		Assert.Equal("icon_Old Key", Icon("StorageSlot3"));

		// With the box open, tapping an inventory slot moves that item into the first free box
		// index, here 4. Index 4 divided by 4 per page gives page 2, slot 0, and the view jumps to
		// that page.
		Host.Press("UI", "ItemButtonClicked", "0");
		Assert.Null(Slots[0]);
		Assert.Equal("Effigy", Data.itemsInStorageBox[4]);
		Assert.Contains("StoragePage: PAGE 2/8", Host.Show());
		Assert.Equal("icon_Effigy", Icon("StorageSlot0"));
		// Taking the item back leaves "" at its box index, and the item returns to inventory slot
		// 0.
		Host.Press("UI", "StorageButtonClicked", "0");
		Assert.Equal("Effigy", Slots[0]);
		Assert.Equal("", Data.itemsInStorageBox[4]);
		Assert.Equal("icon_Effigy", Icon("InventorySlot0"));

		// From page 2, three steps back stop at page 1, and nine steps forward stop at page 8.
		// Paging clamps at both ends rather than wrapping.
		for (int i = 0; i < 3; i++)
			Host.Press("UI", "PreviousPage");
		Assert.Contains("StoragePage: PAGE 1/8", Host.Show());
		for (int i = 0; i < 9; i++)
			Host.Press("UI", "NextPage");
		Assert.Contains("StoragePage: PAGE 8/8", Host.Show());

		Host.Press("UI", "ToggleStorageBox");
		Assert.Null(Host.Find("InventoryPanel"));
		Assert.NotNull(Host.Find("Joystick"));
		// A tap on the box right after closing it is ignored. The box opens again only after 0.4
		// s.
		Take("StorageBox");
		Assert.False(UiController.ui.inventoryUp);
		Host.Wait(0.4f);
		Take("StorageBox");
		Assert.True(UiController.ui.inventoryUp);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AnItemUsedOnTheHudLocksThePlayerThenItsPowerUpCountsDown()
	{
		Start(1);
		Host.Wait(3);
		Take("Adrenaline");
		// Using a HUD item first locks the player. A one-second walk does not move them, and the
		// controls are hidden.
		UseFromInventory(0);
		Vector3 at = Player.transform.position;
		Host.Walk(0, 1, 1);
		Assert.Equal(at, Player.transform.position);
		Assert.Null(Host.Find("Controls"));
		Assert.Null(Host.Find("TimerAdrenaline"));
		// After 0.6 s the power-up is active, and a Powerup-tagged object sits at the player's
		// position with the timer starting at 10.
		Host.Wait(0.6f);
		Assert.True(Player.powerupAdrenalineActive);
		Assert.Equal(Player.transform.position, GameObject.FindGameObjectsWithTag("Powerup")[0].transform.position);
		Assert.Equal("10", UiController.ui.uiVitals.textAdrenaline.text);

		Host.Wait(1.5f);
		Assert.Contains("AdrenalineTime: 9", Host.Show());
		Assert.NotNull(Host.Find("Joystick"));
		at = Player.transform.position;
		Host.Walk(0, 1, 1);
		// In one second the player covers 6.2 to 6.7 units, against about 3.5 without adrenaline
		// (see PlayerTests).
		Assert.InRange(Vector3.Distance(at, Player.transform.position), 6.2f, 6.7f);

		// About 10 s after activation the timer reads 0. One more second removes the timer, the
		// flag and the Powerup object.
		Host.Wait(8);
		Assert.Contains("AdrenalineTime: 0", Host.Show());
		Host.Wait(1);
		Assert.Null(Host.Find("TimerAdrenaline"));
		Assert.False(Player.powerupAdrenalineActive);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Powerup"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AFullInventoryRefusesAPickUpWhileTreasureIsUsedAtOnce()
	{
		Start(1);
		Host.Wait(3);
		// These eight items fill every slot, so the ninth pick-up is refused.
		foreach (string name in new[] { "Sani-T", "Effigy", "Security Scanner", "Adrenaline", "Protector", "Motion Tracker", "Noise Maker", "Old Key" })
			Take(name);
		Take("Book Key");
		Assert.Contains("GenericPrompt: Inventory Full!", Host.Show());
		Assert.NotNull(Host.Find("Book Key"));
		Assert.DoesNotContain(110, Data.itemsPickedUp);
		// The refused Book Key stays in the world, is not recorded as picked up, and leaves
		// keyBookState at 1.
		Assert.Equal(1, Data.keyBookState);

		// Treasure never takes a slot. Gold Coins adds 50 to the fortune at once, and the eight
		// slot items stay as they were.
		Take("Gold Coins");
		Assert.Contains("FortuneAmount: FORTUNE: $50", Host.Show());
		Assert.Contains("FortuneOffset: +50", Host.Show());
		Assert.Null(Host.Find("Gold Coins"));
		Assert.Contains(101, Data.itemsPickedUp);
		Assert.Equal(8, Slots.Count(n => n != null && n != "Gold Coins"));
	}

	[Fact]
	public void AFullBoxOrInventoryKeepsTheItemAndTheStorageTutorialHoldsTheBoxBack()
	{
		Start(1);
		Host.Wait(3);
		foreach (string name in new[] { "Sani-T", "Effigy", "Security Scanner", "Adrenaline", "Protector", "Motion Tracker", "Noise Maker", "Old Key" })
			Take(name);
		// While this tutorial is up, and just after it closes, a tap on the box does not open the
		// inventory.
		UiController.ui.ShowTutorialStorageBox();
		Host.Wait(2);
		Assert.NotNull(Host.Find("TutorialStorageBox"));
		Host.Press("UI", "CloseTutorial");
		Take("StorageBox");
		Assert.False(UiController.ui.inventoryUp);
		Host.Wait(0.5f);

		// Filling all 32 indexes, 8 pages of 4, makes the box full.
		for (int i = 0; i < 32; i++)
			Data.itemsInStorageBox[i] = "Skull Key";
		Take("StorageBox");
		// Both transfers are refused with a prompt, and each item stays where it was.
		Host.Press("UI", "ItemButtonClicked", "1");
		Assert.Contains("InventoryPrompt: Storage Box is full!", Host.Show());
		Assert.Equal("Effigy", Slots[1]);

		Host.Press("UI", "StorageButtonClicked", "1");
		Assert.Contains("InventoryPrompt: Inventory full!", Host.Show());
		Assert.Equal("Skull Key", Data.itemsInStorageBox[1]);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ASecondPowerUpOfATypeAddsTimeAndALevelLoadOrAGrabCancelsThem()
	{
		Start(1);
		Host.Wait(3);
		Take("Adrenaline");
		Take("Adrenaline2");
		Take("Protector");
		// Using an item empties its slot without shifting the others, so Adrenaline2 stays in slot
		// 1 and the Protector in slot 2.
		UseFromInventory(0);
		Host.Wait(3.1f);
		UseFromInventory(1);
		Host.Wait(3.1f);
		// A second adrenaline adds its time to what was left, giving 18, and reuses the one
		// Powerup object instead of making another.
		Assert.Contains("AdrenalineTime: 18", Host.Show());
		Assert.Single(GameObject.FindGameObjectsWithTag("Powerup"));
		UseFromInventory(2);
		Host.Wait(3.1f);
		Assert.True(Player.powerupProtectedBySanityProtect);

		// Loading another level clears every power-up, its timer and its Powerup object.
		Player.LoadLevel(2, 0, 1);
		Host.Wait(3);
		Assert.Null(Host.Find("TimerAdrenaline"));
		Assert.Null(Host.Find("TimerProtector"));
		Assert.False(Player.powerupAdrenalineActive || Player.powerupProtectedBySanityProtect);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Powerup"));

		// Slot 0 was emptied by the first use, so the Motion Tracker goes there.
		Take("Motion Tracker");
		UseFromInventory(0);
		Host.Wait(3.1f);
		Assert.NotNull(Host.Find("TimerMotionTracker"));
		// The wailer is put 1.5 units to the side at floor height (y minus 1) so that it grabs at
		// once. The grab cancels the running power-up.
		AiController.ai.wailer.transform.position = Player.transform.position - new Vector3(1.5f, 1, 0);
		AiController.ai.ActivateWailer();
		Host.Wait(0.1f);
		Assert.True(Player.beingGrabbedByWailer);
		Assert.Null(Host.Find("TimerMotionTracker"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Powerup"));
		Assert.Empty(Engine.exceptions);
	}
}
