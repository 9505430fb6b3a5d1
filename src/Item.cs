/*
 * Pickable scene item that can sit in the world, be stored in the inventory, be dropped back out
 * or be used. A tap reaches PickupItem through TouchItem only while the item is active. Pickup
 * unlocks any major keys, then does one of two things. If addToInventory is on and
 * Inventory.AddItem succeeds, Store parks the item, disabled, under the player and reports it to
 * SaveState. If addToInventory is off, the item is used at once. UseItem dispatches on useType to
 * the HUD weapon controller and also triggers an optional ItemUser.
 */
using UnityEngine;

[RequireComponent(typeof(UID))]
public class Item : MonoBehaviour
{
    public string itemName;
    public string itemDescription;
    public Sprite itemIcon;

    public bool canBeDropped = false;

    //SFX
    public AudioClip interactSound;
    public AudioClip useSound;

    //Saving
    public bool saveOnPickup;

    //Major Key Sets
    public bool isMajorKeySkull;
    public bool isMajorKeyBook;
    public bool isMajorKeySun;
    public bool isMajorKeyPillar;

    //Tutorial
    public bool itemTutorialOnPickup;

    //Options
    public bool addToInventory = true;
    public bool canBeUsed = true;
    public ItemUser activateOnUse;

    /// <summary>
    /// Undefined runs no HUD action in UseItem; only the sound, the ItemUser and the SaveState
    /// report apply.
    /// </summary>
    public UseItemType useType = UseItemType.Undefined;
    public enum UseItemType
    { 
        Undefined,
        SaniT,
        Effigy,
        SecurityScan,
        Adrenaline,
        Protector,
        NoiseMaker,
        MotionTracker
    }

    //Start
    public bool startActive = true;
    //Pickup State
    bool isActive = true;
    //Set if item is in scene or not
    public void SetItemActive(bool setTo)
    {
        // The flag is stored before the null check. Unity's == returns true for a destroyed
        // object, so a destroyed item records the flag and returns without touching its
        // components.
        isActive = setTo;

        if (this == null)
        {
            return;
        }

        // With the collider off, OnMouseDown no longer fires for the item.
        if (GetComponent<Collider>())
        {
            GetComponent<Collider>().enabled = setTo;
        }
    }
    void Start()
    {
        // Items with startActive off begin with the collider off and ignore touches until
        // SetItemActive(true).
        if (!startActive)
        {
            SetItemActive(false);
        }
    }

    //-----USE ITEM-----
    void OnMouseDown()
    {
        if (!Application.isEditor)
        {
            return;
        }

        TouchItem();
    }
    public void TouchItem()
    {
        if (PlayerController.main.IsBusy())
        {
            return;
        }

        if (isActive)
        {
            PickupItem();
        }
    }
    //Saving Scrapbook
    public int unlockScrapbookPage = -1;
    public int unlockScrapbookObject = -1;

    public virtual void PickupItem()
    {
        if (itemTutorialOnPickup)
        {
            UiController.ui.uiTutorialInventory.SetActive(true);
        }

        AudioController.main.PlaySoundOnChannel(interactSound, AudioController.Channel.Ui);

        // The four key flags are independent, so one item can unlock more than one key.
        if (isMajorKeySkull)
        {
            SaveState.main.UnlockKeySkull();
        }
        if (isMajorKeyBook)
        {
            SaveState.main.UnlockKeyBook();
        }
        if (isMajorKeySun)
        {
            SaveState.main.UnlockKeySun();
        }
        if (isMajorKeyPillar)
        {
            SaveState.main.UnlockKeyPillar();
        }

        // If AddItem fails for an inventory item, nothing further happens and the item stays in
        // the scene; items with addToInventory off are used on the spot.
        if (addToInventory && Inventory.main.AddItem(this))
        {
            Store();
            return;
        }
        else if (!addToInventory)
        {
            UseItem();
        }
    }
    void Store()
    {
        if (unlockScrapbookObject != -1)
        {
            UnlockScrapbookOnPickup();
            // Reset to -1 so that storing the item again after a drop does not repeat the
            // scrapbook unlock.
            unlockScrapbookObject = -1;
        }

        // Moving the item to the origin under the player and deactivating it keeps the object
        // alive for Drop to restore.
        transform.position = Vector3.zero;
        transform.parent = PlayerController.main.transform;
        gameObject.SetActive(false);

        SaveState.main.ItemStored(this);
        if (saveOnPickup) SaveState.main.SaveGame();
    }

    public void Drop(Vector3 pos)
    {
        // Detaches from the player so the item stays at pos in world space.
        transform.parent = null;
        transform.position = pos;
        gameObject.SetActive(true);
    }

    public virtual bool UseItem()
    {
        // Returns false without sound or effects; UseItemMessage gives the matching text.
        if (canBeUsed == false)
        {
            return false;
        }

        if (useSound)
        {
            AudioController.main.PlaySoundOnChannel(useSound, AudioController.Channel.Ui);
        }
        if (activateOnUse)
        {
            activateOnUse.UseItem();
        }

        switch (useType)
        {
            case UseItemType.SaniT:
                PlayerController.main.hudWeaponController.UseItem_SaniT();
                break;
            case UseItemType.Effigy:
                PlayerController.main.hudWeaponController.UseItem_Effigy();
                break;
            case UseItemType.SecurityScan:
                PlayerController.main.hudWeaponController.UseItem_SecurityScanner();
                break;
            case UseItemType.Adrenaline:
                PlayerController.main.hudWeaponController.UseItem_Adrenaline();
                break;
            case UseItemType.Protector:
                PlayerController.main.hudWeaponController.UseItem_SanityProtect();
                break;
            case UseItemType.NoiseMaker:
                PlayerController.main.hudWeaponController.UseItem_NoiseMaker();
                break;
            case UseItemType.MotionTracker:
                PlayerController.main.hudWeaponController.UseItem_MotionTracker();
                break;
        }

        // Reported to SaveState after every successful use.
        SaveState.main.ItemStored(this);

        //Delete if you can only use this item once
        if (!addToInventory)
        {
            // Items never added to the inventory are single use and are destroyed here.
            Destroy(gameObject);
        }

        return true;
    }
    public virtual string UseItemMessage()
    {
        if (canBeUsed == false) return "Cannot use this item...";

        return "Item Used";
    }

    public void UnlockScrapbookOnPickup()
    {
        //New Scrap Book Prompt
        UiController.ui.uiScrapbook.NewScrapbookEntry();

        // unlockScrapbookPage 0 to 7 selects scrapbookUnlockedPage1 to 8; for example, page 2 with
        // object 4 sets scrapbookUnlockedPage3[4] to 1. Any other page value still shows the
        // prompt but sets no slot.
        switch (unlockScrapbookPage)
        {
            case 0:
                SaveState.main.coreGameData.scrapbookUnlockedPage1[unlockScrapbookObject] = 1;
                break;
            case 1:
                SaveState.main.coreGameData.scrapbookUnlockedPage2[unlockScrapbookObject] = 1;
                break;
            case 2:
                SaveState.main.coreGameData.scrapbookUnlockedPage3[unlockScrapbookObject] = 1;
                break;
            case 3:
                SaveState.main.coreGameData.scrapbookUnlockedPage4[unlockScrapbookObject] = 1;
                break;
            case 4:
                SaveState.main.coreGameData.scrapbookUnlockedPage5[unlockScrapbookObject] = 1;
                break;
            case 5:
                SaveState.main.coreGameData.scrapbookUnlockedPage6[unlockScrapbookObject] = 1;
                break;
            case 6:
                SaveState.main.coreGameData.scrapbookUnlockedPage7[unlockScrapbookObject] = 1;
                break;
            case 7:
                SaveState.main.coreGameData.scrapbookUnlockedPage8[unlockScrapbookObject] = 1;
                break;
        }
    }
}
