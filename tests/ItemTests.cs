using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using Xunit;

/// <summary>Pick-ups, the inventory panel, the storage box and the items used on the HUD with their power-ups.</summary>
public class ItemTests : GameTest
{
	static PlayerController Player { get { return PlayerController.main; } }
	static SaveState.GameData Data { get { return SaveState.main.coreGameData; } }
	static string[] Slots { get { return Inventory.main.items.Select(i => i == null ? null : i.itemName).ToArray(); } }

	/// <summary>Stands the player before an object of the item shelf (x 5), facing it, and taps it.</summary>
	static void Take(string name)
	{
		float z = Host.Find(name).transform.position.z + 0.4f;
		Player.GetComponent<CharacterController>().enabled = false;
		Player.transform.position = new Vector3(3, 1, z);
		Player.transform.eulerAngles = new Vector3(0, 90, 0);
		Player.playerLookComponent.SetRotation(new Vector3(0, 90, 0));
		Player.GetComponent<CharacterController>().enabled = true;
		Host.Tap(name);
	}

	static void UseFromInventory(int slot)
	{
		Host.Press("UI", "ToggleInventory", "true");
		Host.Press("UI", "ItemButtonClicked", slot.ToString());
		Host.Press("UI", "InventoryUseItem");
	}

	static string Icon(string slot) { return Host.Find(slot).GetComponent<Image>().overrideSprite.name; }

	[Fact]
	public void ATappedItemGoesToTheFirstFreeSlotOnThePlayerAndMajorKeysUnlock()
	{
		Start(1);
		Host.Wait(3);
		Take("Effigy");
		Take("Skull Key");
		Assert.Equal(new[] { "Effigy", "Skull Key", null }, Slots.Take(3));
		Item effigy = Inventory.main.items[0];
		Assert.Same(Player.transform, effigy.transform.parent);
		Assert.False(effigy.gameObject.activeSelf);
		Assert.Null(Host.Find("Effigy"));
		Assert.Contains(103, Data.itemsPickedUp);
		Assert.Contains("pickup_Effigy", AudioController.main.channelUi.played.Select(c => c.name));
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
		UiController.ui.RequestDoorCode(new[] { 1, 2, 3, 4 }, null);
		Host.Press("UI", "ToggleInventory", "true");
		Assert.False(UiController.ui.keypadUp);
		Assert.NotNull(Host.Find("InventoryPanel"));
		Assert.Null(Host.Find("Joystick"));
		Assert.Equal("icon_Old Key", Icon("InventorySlot1"));

		Host.Press("UI", "ItemButtonClicked", "1");
		Assert.Contains("ItemTitle: Old Key", Host.Show());
		Assert.Contains("ItemDescription: An old key.", Host.Show());
		Assert.NotNull(Host.Find("ButtonUse"));
		Host.Press("UI", "InventoryUseItem");
		Assert.Contains("InventoryPrompt: Cannot use this...", Host.Show());
		Assert.Equal("Old Key", Slots[1]);

		Host.Press("UI", "ItemButtonClicked", "2");
		Host.Press("UI", "InventoryDropItem");
		Assert.Equal(Player.transform.position - Vector3.up, Host.Find("Effigy").transform.position);
		Assert.Null(Slots[2]);
		Assert.Equal("no_item", Icon("InventorySlot2"));

		Host.Press("UI", "ItemButtonClicked", "0");
		Host.Press("UI", "InventoryUseItem");
		Assert.Contains("InventoryPrompt: Item Used", Host.Show());
		Assert.Contains("sanity 80", Host.Show());
		Assert.Null(Slots[0]);
		Assert.Null(Host.Find("InventoryPanel"));
		Host.Wait(3.1f);
		Assert.NotNull(Host.Find("Joystick"));
		Assert.Empty(Engine.exceptions);
	}
}
