/*
 * Runs the game's HUD as a singleton: it shows and times prompts, pauses the game behind
 * full-screen tutorials, and arbitrates between the inventory, security tablet, keypad and storage
 * box panels so that inventory and security are not left open together. Panel state lives in the
 * inventoryUp, securityUp, keypadUp and isUsingStorageBox flags, and each toggle reads them before
 * flipping its own. The storage box reuses the inventory panel with a different background and
 * header. Storage contents are kept in SaveState's coreGameData as item name strings, four per
 * page over eight pages, and are resolved to items through the inventory manifest.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiController : MonoBehaviour
{
	// Public
	public static UiController ui;

	public GameObject uiControls;
	public UiTransition transitions;

	public TutorialPrompt currentTutorialPrompt;
	public GameObject uiTutorialSecurity;
	public GameObject uiTutorialWailer;
	public GameObject uiTutorialStorageBox;
	public GameObject uiLoading;
	public GameObject uiTutorialInventory;
	public GameObject uiTutorialCamera;
	public Text uiTutorialText;
	public bool useMoveTutorial;

	public Text uiKeyPrompt;
	/// <summary>
	/// Seconds left before the key prompt hides. UpdateTimers counts it down, and the two prompt
	/// times below work the same way.
	/// </summary>
	private float uiKeyPromptDisplayTime;
	public Text uiGenericPrompt;
	private float uiGenericPromptDisplayTime;
	public Text uiInventoryPrompt;
	private float uiInventoryPromptDisplayTime;

	public AudioClip soundClick;
	public AudioClip soundInventory;
	public AudioClip soundSecurity;
	public AudioClip soundReadScrapbook;

	public Button uiButtonInventory;
	public Button uiButtonSecurity;
	public Button uiButtonSecurityCloset;
	public Sprite uiButtonInventoryToggled;
	public Sprite uiButtonSecurityToggled;
	public Sprite uiButtonInventoryBase;
	public Sprite uiButtonSecurityBase;

	public GameObject uiScrapbookButton;
	public GameObject uiInventoryPanel;
	public GameObject uiInventoryToggle;
	public GameObject uiScrapbookPanel;
	public Image[] inventoryImages;
	public Image[] inventorySelectionImages;
	public Sprite inventoryNoItem;
	public Text uiInventoryItemTitle;
	public Text uiInventoryItemDescription;

	public UiEntering uiNowEntering;
	public UiRadio uiRadio;
	public UiVitals uiVitals;
	public UiScrapbook uiScrapbook;
	public UiSettings uiSettings;

	public GameObject uiJoystickLeft;
	public GameObject uiButtonSecurityTabletButton;
	public UiSecurityTablet uiSecurityTablet;

	public GameObject uiInventoryButtonUse;
	public GameObject uiInventoryButtonDrop;

	public bool inventoryUp;
	public bool securityUp;
	public bool keypadUp;
	public UiDoorCode uiDoorCode;

	public Image[] storageBoxImages;
	public Image[] storageBoxSelectionImages;
	/// <summary>
	/// True while the inventory panel is serving as the storage box. It also makes RedrawInventory
	/// draw the storage slots.
	/// </summary>
	bool isUsingStorageBox;
	public Text storageBoxPageDisplay;
	public Sprite uiBackgroundInventory;
	public Sprite uiBackgroundStorageBox;
	public Image uiInventoryBackground;
	public Text uiInventoryHeader;
	public GameObject uiStorageBoxPanel;
	public AudioClip soundStorageOpen;
	public AudioClip soundStorageClose;
	public AudioClip soundStorageSwapItem;
	public AudioClip soundStoragePageSwap;

	/// <summary>
	/// The storage box to make interactive again once the storage view closes.
	/// </summary>
	public InteractiveUseStorageBox callbackBox;

	public GameObject[] uiGameplayElements;

	public GameObject uiClosetLeaveButton;

	private void Awake()
	{
		if (ui == null)
		{
			ui = this;
		} 
	}

	/// <summary>
	/// Shows the security tutorial over a paused game (timeScale 0) with the controls hidden.
	/// CloseTutorial undoes both.
	/// </summary>
	public void ShowTutorialSecurity()
	{
		uiTutorialSecurity.SetActive(true);
		HideGameplayElements(true);
		Time.timeScale = 0;
		ClickSound();
	}

	public void ShowTutorialWailer()
	{
		uiTutorialWailer.SetActive(true);
		HideGameplayElements(true);
		Time.timeScale = 0;
		ClickSound();
	}

	public void ShowTutorialStorageBox()
	{
		// We need to delay the interaction until the tutorial is gone so we can play the sound
		InteractiveUseStorageBox.main.StartCoroutine(InteractiveUseStorageBox.main.DelayUse());
		uiTutorialStorageBox.SetActive(true);
		HideGameplayElements(true);
		Time.timeScale = 0;
		ClickSound();
	}

	/// <summary>
	/// Hides every tutorial panel, whichever one is open, resumes time at scale 1, and brings back
	/// the controls and gameplay elements without the sanity flash.
	/// </summary>
	public void CloseTutorial()
	{
		uiTutorialSecurity.SetActive(false);
		uiTutorialWailer.SetActive(false);
		uiTutorialStorageBox.SetActive(false);
		ClickSound();

		Time.timeScale = 1;
		RevealGameplayElements(false);
	}

	public void DisplayTutorialPrompt(string text, TutorialPrompt prompt)
	{
		currentTutorialPrompt = prompt;
		uiTutorialText.gameObject.SetActive(true);
		uiTutorialText.text = text;
	}

	public void ClearTutorialPrompt()
	{
		uiTutorialText.text = "";
		uiTutorialText.gameObject.SetActive(false);
		currentTutorialPrompt = TutorialPrompt.None;
	}

	private void Start()
	{
		if (useMoveTutorial)
		{
			DisplayTutorialPrompt("Use the Joystick to move...", TutorialPrompt.None);
		}
	}

	/// <summary>
	/// Shows the key prompt for one second. A null or empty keyName gives "Needs key...", while
	/// "Red" gives "Needs Red key...".
	/// </summary>
	public void DisplayKeyPrompt(string keyName)
	{
		uiKeyPrompt.text = string.IsNullOrEmpty(keyName) ? "Needs key..." : "Needs " + keyName + " key...";
		uiKeyPrompt.gameObject.SetActive(true);
		uiKeyPromptDisplayTime = 1f;
	}

	public void DisplayGenericPrompt(string text, float displayTime)
	{
		uiGenericPrompt.text = text;
		uiGenericPrompt.gameObject.SetActive(true);
		uiGenericPromptDisplayTime = displayTime;
	}

	public void DisplayInventoryPrompt(string text, float displayTime)
	{
		uiInventoryPrompt.text = text;
		uiInventoryPrompt.gameObject.SetActive(true);
		uiInventoryPromptDisplayTime = displayTime;
	}

	/// <summary>
	/// Each prompt counts down while its time is zero or more and is hidden on the first frame
	/// after the time goes negative. For example, a 1 second prompt at 60 fps stays up for roughly
	/// 61 frames. Setting a time to 0 therefore hides that prompt within two frames.
	/// </summary>
	void UpdateTimers()
	{
		if (uiKeyPromptDisplayTime >= 0)
		{
			uiKeyPromptDisplayTime -= Time.deltaTime;
		}
		else if (uiKeyPrompt.gameObject.activeSelf)
		{
			uiKeyPrompt.gameObject.SetActive(false);
		}

		if (uiGenericPromptDisplayTime >= 0)
		{
			uiGenericPromptDisplayTime -= Time.deltaTime;
		}
		else if (uiGenericPrompt.gameObject.activeSelf)
		{
			uiGenericPrompt.gameObject.SetActive(false);
		}

		if (uiInventoryPromptDisplayTime >= 0)
		{
			uiInventoryPromptDisplayTime -= Time.deltaTime;
		}
		else if (uiInventoryPrompt.gameObject.activeSelf)
		{
			uiInventoryPrompt.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		UpdateTimers();
	}

	public enum TutorialPrompt
	{
		None,
		Interact,
		ItemPickup,
		InventoryOpen
	}



	public void ClickSound()
	{
		AudioController.main.PlaySoundOnChannel(soundClick, AudioController.Channel.Ui);
	}

	#region Ui Interface


	/// <summary>
	/// Opens or closes settings through UiSettings and always leaves the joystick shown.
	/// </summary>
	public void ToggleSettings()
	{
		uiSettings.ToggleSettings();
		uiJoystickLeft.SetActive(true);
	}

	/// <summary>
	/// Closes the keypad first and does nothing while the tablet is mid-toggle. If security is up,
	/// it is toggled off before the inventory opens; that inner ToggleSecurity does not call back
	/// here, because inventoryUp is still false. Opening or closing also shuts the scrapbook and
	/// clears any selection.
	/// </summary>
	public void ToggleInventory(bool redrawJoystick)
	{
		if (keypadUp)
			DoorCodeEnd();

		if (uiSecurityTablet.isTogglingSecurity)
			return;
			
		if (securityUp && !inventoryUp)
		{ 
			ToggleSecurity();
		}

		inventoryUp = !inventoryUp;
		uiInventoryPanel.SetActive(inventoryUp);

		if (uiScrapbookPanel.activeSelf)
		{
			uiScrapbook.HideAll();
			uiScrapbookPanel.SetActive(false);
		}

		ItemClearSelection();

		if (inventoryUp)
		{
			RedrawInventory();
		}

		// Check with securityUp as we know for sure it's not true and then just have it as pointer bool
		if (!inventoryUp && !securityUp)
		{
			// redrawJoystick decides whether the joystick comes back once both panels end up
			// closed.
			uiJoystickLeft.SetActive(redrawJoystick);
		}
		else
		{
			uiJoystickLeft.SetActive(false);
		}

		uiButtonInventory.image.sprite = inventoryUp ? uiButtonInventoryToggled : uiButtonInventoryBase;
		AudioController.main.PlaySoundOnChannel(inventoryUp ? soundInventory : soundClick, AudioController.Channel.Ui);
	}

	/// <summary>
	/// Refreshes the scrapbook, then swaps the inventory panel for it. DeactivateScrapbook swaps
	/// back and redraws the inventory.
	/// </summary>
	public void ActivateScrapbook()
	{
		uiScrapbook.UpdateInfo();
		uiScrapbookPanel.SetActive(true);
		uiInventoryPanel.SetActive(false);
		AudioController.main.PlaySoundOnChannel(soundReadScrapbook, AudioController.Channel.Ui);
	}

	public void DeactivateScrapbook()
	{
		uiScrapbookPanel.SetActive(false);
		uiInventoryPanel.SetActive(true);
		RedrawInventory();
		uiScrapbook.HideAll();
		uiButtonInventory.image.sprite = inventoryUp ? uiButtonInventoryToggled : uiButtonInventoryBase;
		AudioController.main.PlaySoundOnChannel(soundClick, AudioController.Channel.Ui);
	}

	/// <summary>
	/// Does nothing when the level has no security cameras or the tablet is mid-toggle. An open
	/// inventory is closed first through ToggleInventory(true); inside that call securityUp is
	/// still false, so it does not call back here.
	/// </summary>
	public void ToggleSecurity()
	{
		if (SecurityController.main.cameras.Length == 0)
			return;

		if (keypadUp)
			DoorCodeEnd();

		if (uiSecurityTablet.isTogglingSecurity)
			return;

		if (inventoryUp && !securityUp)
		{
			ToggleInventory(true);
		}

		securityUp = !securityUp;
		uiSecurityTablet.ToggleSecurity(securityUp);

		// Inside a closet the joystick is left alone, and the closet's own security button sprite
		// is updated instead of the main one.
		if (PlayerController.main.currentCloset == null)
		{
			uiJoystickLeft.SetActive(!inventoryUp && !securityUp);
			uiButtonSecurity.image.sprite = securityUp ? uiButtonSecurityToggled : uiButtonSecurityBase;
		}
		else
		{
			uiButtonSecurityCloset.image.sprite = securityUp ? uiButtonSecurityToggled : uiButtonSecurityBase;
		}

		AudioController.main.PlaySoundOnChannel(securityUp ? soundSecurity : soundClick, AudioController.Channel.Ui);
	}

	/// <summary>
	/// Needs inventoryImages to hold at least as many entries as Inventory.main.items. Empty slots
	/// get the inventoryNoItem sprite.
	/// </summary>
	void RedrawInventory()
	{
		for (int i = 0; i < Inventory.main.items.Length; i++)
		{
			inventoryImages[i].overrideSprite = Inventory.main.items[i] != null ? Inventory.main.items[i].itemIcon : inventoryNoItem;
		}

		if (isUsingStorageBox)
		{
			RedrawStorageBox();
		}
	}

	/// <summary>
	/// In storage mode a click moves the item straight into the storage box. Otherwise it selects
	/// the item and shows its name, description, use and drop buttons, and selection highlight.
	/// </summary>
	public void ItemButtonClicked(int index)
	{ 
		ItemClearSelection();

		if (Inventory.main.items[index] == null)
			return;

		if (isUsingStorageBox)
		{
			// ShiftItemToStorage returns the page the item went to, or -1 when the box has no
			// room. The box is switched to that page so the new item is in view.
			int page = Inventory.main.ShiftItemToStorage(Inventory.main.items[index]);
			if (page != -1)
			{
				Inventory.main.items[index] = null;
				SaveState.main.coreGameData.storageBoxPage = page;
				AudioController.main.PlaySoundOnChannel(soundStorageSwapItem, AudioController.Channel.Ui);
			}
			else
			{
				DisplayInventoryPrompt("Storage Box is full!", 1);
			}
			
		}
		else
		{
			AudioController.main.PlaySoundOnChannel(Inventory.main.items[index].interactSound, AudioController.Channel.Ui);
			uiInventoryButtonUse.SetActive(true);
			uiInventoryButtonDrop.SetActive(true);
			Inventory.main.SelectItem(index);
			// Makes UpdateTimers hide any inventory prompt that is showing.
			uiInventoryPromptDisplayTime = 0;
			uiInventoryItemTitle.text = Inventory.main.items[index].itemName;
			uiInventoryItemDescription.text = Inventory.main.items[index].itemDescription;
			inventorySelectionImages[index].enabled = true;
		}

		RedrawInventory();
	}

	/// <summary>
	/// Both this method and InventoryDropItem leave the item's effect to Inventory and then redraw
	/// the slots.
	/// </summary>
	public void InventoryUseItem()
	{ 
		Inventory.main.UseSelectedItem();
		RedrawInventory();
	}

	public void InventoryDropItem()
	{
		Inventory.main.DropSelectedItem();
		RedrawInventory();
	}

	/// <summary>
	/// Clears the Inventory selection and all selection UI. It runs on every open, close and item
	/// click, so no stale highlight remains.
	/// </summary>
	public void ItemClearSelection()
	{
		Inventory.main.DeselectItem();
		uiInventoryButtonUse.SetActive(false);
		uiInventoryButtonDrop.SetActive(false);

		uiInventoryItemTitle.text = "";
		uiInventoryItemDescription.text = "";

		foreach (Image selectionImage in inventorySelectionImages)
		{
			selectionImage.enabled = false;
		}
	}

	#endregion

	

	#region Keypad Code
	public bool ElementInUse()
	{
		return inventoryUp || securityUp || keypadUp;
	}

	/// <summary>
	/// Only the first four entries of code are passed on, so code needs at least four. The keypad
	/// stays marked as up until DoorCodeEnd runs.
	/// </summary>
	public void RequestDoorCode(int[] code, DoorCode callback)
	{
		uiDoorCode.CodeRequested(code[0], code[1], code[2], code[3], callback);
		keypadUp = true;
	}

	public void DoorCodeEnd()
	{
		uiDoorCode.EndUse();
		keypadUp = false;
	}
	#endregion



	#region Storage Box

	/// <summary>
	/// index is a slot from 0 to 3 on the current page; for example, page 2 with index 1 reads
	/// stored slot 2 * 4 + 1 = 9. The name stored there is resolved through the manifest, and the
	/// slot is cleared only if the inventory accepts the item.
	/// </summary>
	public void StorageButtonClicked(int index)
	{
		int offset = SaveState.main.coreGameData.storageBoxPage * 4;
		// No item, do nothing
		if (string.IsNullOrEmpty(SaveState.main.coreGameData.itemsInStorageBox[index + offset]))
			return;


		if (Inventory.main.AddItem(Inventory.main.PullFromManifest(SaveState.main.coreGameData.itemsInStorageBox[index + offset])))
		{
			SaveState.main.coreGameData.itemsInStorageBox[index + offset] = "";
			AudioController.main.PlaySoundOnChannel(soundStorageSwapItem, AudioController.Channel.Ui);
			RedrawInventory();
		}
		else
		{
			// A full inventory leaves the item in storage and shows a one-second prompt.
			DisplayInventoryPrompt("Inventory full!", 1);
		}
	}

	/// <summary>
	/// Pages run from 0 to 7, so NextPage stops at 7 and PreviousPage stops at 0. No sound plays
	/// when a page change is blocked.
	/// </summary>
	public void NextPage()
	{
		if (SaveState.main.coreGameData.storageBoxPage >= 7)
			return;
		AudioController.main.PlaySoundOnChannel(soundStoragePageSwap, AudioController.Channel.Ui);
		SaveState.main.coreGameData.storageBoxPage += 1;
		RedrawInventory();
	}

	public void PreviousPage()
	{
		if (SaveState.main.coreGameData.storageBoxPage <= 0)
			return;

		AudioController.main.PlaySoundOnChannel(soundStoragePageSwap, AudioController.Channel.Ui);
		SaveState.main.coreGameData.storageBoxPage -= 1;
		RedrawInventory();
	}

	/// <summary>
	/// Draws the four slots of the current page and a one-based label, so page 0 shows "PAGE 1/8".
	/// </summary>
	private void RedrawStorageBox()
	{
		int offset = SaveState.main.coreGameData.storageBoxPage * 4;
		for (int i = 0; i < 4; i++)
		{
			Item it = Inventory.main.PullFromManifest(SaveState.main.coreGameData.itemsInStorageBox[i + offset]);
			storageBoxImages[i].overrideSprite = it != null ? it.itemIcon : inventoryNoItem;
		}

		storageBoxPageDisplay.text = "PAGE " + (SaveState.main.coreGameData.storageBoxPage + 1).ToString() + "/8";
	}

	#endregion

	/// <summary>
	/// Remembers the box so it can be made interactive again after the view closes, then opens the
	/// storage view.
	/// </summary>
	public void StorageBoxUsed(InteractiveUseStorageBox storageBox)
	{
		callbackBox = storageBox;
		ToggleStorageBox();
	}

	/// <summary>
	/// Every change here flips the current state, so calls must alternate between open and close.
	/// The gameplay elements take the opposite of the controls' current visibility, and the
	/// scrapbook button and storage panel each invert. Opening sets both isUsingStorageBox and
	/// inventoryUp to true.
	/// </summary>
	public void ToggleStorageBox()
	{
		SetGameplayElementsVisible(!uiControls.activeSelf);
		isUsingStorageBox = !isUsingStorageBox;
		inventoryUp = !inventoryUp;
		uiInventoryBackground.sprite = isUsingStorageBox ? uiBackgroundStorageBox : uiBackgroundInventory;
		uiInventoryPanel.SetActive(inventoryUp);
		ItemClearSelection();

		if (inventoryUp)
		{
			RedrawInventory();
		}

		uiJoystickLeft.SetActive(!inventoryUp);
		AudioController.main.PlaySoundOnChannel(inventoryUp ? soundStorageOpen : soundStorageClose, AudioController.Channel.Ui);
		uiScrapbookButton.SetActive(!uiScrapbookButton.activeSelf);
		uiInventoryHeader.text = isUsingStorageBox ? "STORAGE BOX" : "INVENTORY";
		uiStorageBoxPanel.SetActive(!uiStorageBoxPanel.activeSelf);

		// The box is re-enabled only on close, 0.4 seconds later.
		if (!inventoryUp && callbackBox)
		{
			StartCoroutine(ReactivateStorage());
		}
	}

	IEnumerator ReactivateStorage()
	{
		yield return new WaitForSeconds(0.4f);
		callbackBox.SetInteractiveReady();
	}

	/// <summary>
	/// Also calls ResetPointer on the left joystick's LeftJoystick component every time.
	/// </summary>
	public void HideGameplayElements(bool includeControls)
	{
		// No checking, if you close the inventory I need all the elements to reappear without having to check for each element
		if (includeControls)
			uiControls.SetActive(false);

		for (int i = 0; i < uiGameplayElements.Length; i++)
		{
			uiGameplayElements[i].SetActive(false);
		}
		uiJoystickLeft.GetComponent<LeftJoystick>().ResetPointer();
	}

	/// <summary>
	/// Always shows the controls as well, even though HideGameplayElements may leave them out.
	/// flashSanity adds a fading green highlight on the sanity display.
	/// </summary>
	public void RevealGameplayElements(bool flashSanity)
	{
		uiControls.SetActive(true);
		for (int i = 0; i < uiGameplayElements.Length; i++)
		{
			uiGameplayElements[i].SetActive(true);
		}

		if (flashSanity)
		{
			StartCoroutine(FlashSanityTimed());
		}
	}

	/// <summary>
	/// Alpha falls from 1 to 0 as timeTick rises by deltaTime, so the fade takes about one second
	/// of scaled time and ends fully transparent.
	/// </summary>
	IEnumerator FlashSanityTimed()
	{
		// Wait a frame so we don't fade out immediately
		yield return null;
		uiVitals.uiSanityUpdated.color = new Color(0.5f, 1, 0.5f, 0.8f);
		float timeTick = 0;
		while (timeTick < 1)
		{
			uiVitals.uiSanityUpdated.color = new Color(0.5f, 1, 0.5f, (1-timeTick));
			timeTick += Time.deltaTime;
			yield return null;
		}
		uiVitals.uiSanityUpdated.color = new Color(0.5f, 1, 0.5f, 0);
	}

	/// <summary>
	/// Sets the controls and the gameplay elements to the same value in a single call.
	/// </summary>
	public void SetGameplayElementsVisible(bool setTo)
	{ 
		uiControls.SetActive(setTo);
		for (int i = 0; i < uiGameplayElements.Length; i++)
		{
			uiGameplayElements[i].SetActive(setTo);
		}
	}

	/// <summary>
	/// Flips the visibility of the closet leave button, so enter and leave calls must alternate.
	/// </summary>
	public void ToggleClosetLeaveButton()
	{
		uiClosetLeaveButton.SetActive(!uiClosetLeaveButton.activeSelf);
		// Also toggle security tablet so it doesn't remain open
		if (securityUp)
			ToggleSecurity();
	}

	public Text debugText;
	public Text debugText2;

	/// <summary>
	/// These two methods write straight into the two debug text fields.
	/// </summary>
	public void DebugText(string display)
	{
		debugText.text = display;
	}

	public void DebugTextAlt(string display)
	{ 
		debugText2.text = display;
	}
}
