/*
 * Keeps the main game's progress in a GameData object and writes it to or reads it from a JSON
 * file under the persistent data path. Gameplay code records picked-up items, used triggers and
 * interactive states into fixed-size id arrays as they happen. SaveGame adds the player's vitals,
 * position and inventory, and LoadGame replaces the whole object. After a load,
 * FinalizeLoadingOfData hands over the inventory and walks the scene's tagged objects to remove
 * collected items, restore interactive states and disable used triggers. Key unlocks also feed
 * achievements and the wailer's speed flag.
 */
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;


public class SaveState : MonoBehaviour
{
#pragma warning disable
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static SaveState main;
    private string saveName = "/gamesave.dat";
    private string saveNameLight = "/gamesave_ext.dat";

    [System.Serializable]
    public class GameData
    {
        public float currentSanity;
        public int currentFortune;

        public int currentLevel;

        public float playerX;
        public float playerY;
        public float playerZ;
        public float playerAngleX;
        public float playerAngleY;
        public float playerAngleZ;

        /// <summary>
        /// Id arrays use 0 as a free slot and are filled from the front, so their sizes bound how
        /// many ids can be recorded.
        /// </summary>
        public int[] itemsPickedUp = new int[299];
        /// <summary>
        /// interactiveUID and interactiveState are parallel: the state at index i belongs to the id
        /// at index i.
        /// </summary>
        public int[] interactiveUID = new int[499];
        public int[] interactiveState = new int[499];
        public int[] triggersUsed = new int[299];
        /// <summary>
        /// One item name per inventory slot, with null for an empty slot in memory.
        /// </summary>
        public string[] itemsInInventory = new string[8];
        public string[] itemsInStorageBox = new string[32];
        public int storageBoxPage;

        public int[] scrapbookUnlockedPage1 = new int[10];
        public int[] scrapbookUnlockedPage2 = new int[10];
        public int[] scrapbookUnlockedPage3 = new int[10];
        public int[] scrapbookUnlockedPage4 = new int[10];
        public int[] scrapbookUnlockedPage5 = new int[10];
        public int[] scrapbookUnlockedPage6 = new int[10];
        public int[] scrapbookUnlockedPage7 = new int[10];
        public int[] scrapbookUnlockedPage8 = new int[10];

        public int[] worldState = new int[32];

        public int keySkullState;
        public int keyBookState;
        public int keySunState;
        public int keyPillarState;
        /// <summary>
        /// Kept as an int, set to 1 once a second key is unlocked.
        /// </summary>
        public int wailerIsDoubleSpeed;
        public int tabletUnlocked;
    }
    public GameData coreGameData = new GameData();

    private void Awake()
    {
        if(main == null)
            main = this;
    }

    public void SaveGame()
    {
        // if we're in endgame, don't save ANYTHING!!!
        if (PlayerController.main.isEndgame == true)
            return;

        // Copies the Inventory slots into coreGameData first so the saved inventory matches the
        // current game.
        UpdateInventoryIntoData();

        // A fresh GameData takes the live player values, while the level and the progress arrays
        // come from coreGameData.
        GameData data = new GameData();
        data.currentSanity = PlayerController.main.playerVitalsComponent.currentSanity;
        data.currentFortune = PlayerController.main.playerVitalsComponent.currentFortune;

        data.currentLevel = coreGameData.currentLevel;

        data.playerX = PlayerController.main.transform.position.x;
        data.playerY = PlayerController.main.transform.position.y;
        data.playerZ = PlayerController.main.transform.position.z;
        data.playerAngleX = PlayerController.main.transform.eulerAngles.x;
        data.playerAngleY = PlayerController.main.transform.eulerAngles.y;
        data.playerAngleZ = PlayerController.main.transform.eulerAngles.z;

        // Arrays are reference types, so these fields point at coreGameData's arrays rather than
        // at copies.
        data.itemsPickedUp = coreGameData.itemsPickedUp;

        data.interactiveUID = coreGameData.interactiveUID;
        data.interactiveState = coreGameData.interactiveState;
        data.triggersUsed = coreGameData.triggersUsed;
        data.itemsInInventory = coreGameData.itemsInInventory;
        data.itemsInStorageBox = coreGameData.itemsInStorageBox;
        data.storageBoxPage = coreGameData.storageBoxPage;

        data.scrapbookUnlockedPage1 = coreGameData.scrapbookUnlockedPage1;
        data.scrapbookUnlockedPage2 = coreGameData.scrapbookUnlockedPage2;
        data.scrapbookUnlockedPage3 = coreGameData.scrapbookUnlockedPage3;
        data.scrapbookUnlockedPage4 = coreGameData.scrapbookUnlockedPage4;
        data.scrapbookUnlockedPage5 = coreGameData.scrapbookUnlockedPage5;
        data.scrapbookUnlockedPage6 = coreGameData.scrapbookUnlockedPage6;
        data.scrapbookUnlockedPage7 = coreGameData.scrapbookUnlockedPage7;
        data.scrapbookUnlockedPage8 = coreGameData.scrapbookUnlockedPage8;
        data.worldState = coreGameData.worldState;
        data.keySkullState = coreGameData.keySkullState;
        data.keyBookState = coreGameData.keyBookState;
        data.keySunState = coreGameData.keySunState;
        data.keyPillarState = coreGameData.keyPillarState;
        data.wailerIsDoubleSpeed = coreGameData.wailerIsDoubleSpeed;
        data.tabletUnlocked = coreGameData.tabletUnlocked;

        // The whole object is written as JSON, replacing any earlier save file.
        File.WriteAllText(Application.persistentDataPath + saveName, JsonUtility.ToJson(data));
    }

    public bool LoadGame()
    {
        if (File.Exists(Application.persistentDataPath + saveName))
        {
            // On success the loaded object replaces coreGameData wholesale, including every
            // progress array.
            GameData data = JsonUtility.FromJson<GameData>(File.ReadAllText(Application.persistentDataPath + saveName));
            RestoreEmptyNames(data.itemsInInventory);
            RestoreEmptyNames(data.itemsInStorageBox);
            coreGameData = data;
        }
        else
        {
            // With no file, coreGameData stays untouched and false is returned.
            Debug.LogError("No save data found!");
            return false;
        }
        return true;
    }

    // empty item names are stored for empty slots, which hold null in the game
    private static void RestoreEmptyNames(string[] names)
    {
        if (names == null)
            return;
        for (int i = 0; i < names.Length; i++)
        {
            if (names[i] == "")
                names[i] = null;
        }
    }

    /// <summary>
    /// Only the main save file is removed.
    /// </summary>
    public void ClearSave()
    {
        if (File.Exists(Application.persistentDataPath + saveName))
        {
            File.Delete(Application.persistentDataPath + saveName);
        }
    }

    public bool HasSave()
    {
        return File.Exists(Application.persistentDataPath + saveName);
    }

    public void Start()
    {
        // A found save goes to the player, if one exists, to apply; scene objects are restored
        // separately through FinalizeLoadingOfData.
        if (LoadGame() == true)
        {
            if(PlayerController.main != null)
                PlayerController.main.CollectedSaveData(coreGameData);
        }
        else
        {
            // A run that starts without a save records the level it starts in.
            coreGameData.currentLevel = SceneManager.GetActiveScene().buildIndex;
        }
    }

    public bool CanActivateSecretLetter()
    {
        // Any nonzero key state counts here, while GetKeyUnlockCount counts only state 1.
        if (coreGameData.keySkullState == 0 || coreGameData.keyBookState == 0 || coreGameData.keySunState == 0 || coreGameData.keyPillarState == 0)
            return false;
        return true;
    }

    /// <summary>
    /// Counts the keys whose state is exactly 1, giving 0 to 4.
    /// </summary>
    public int GetKeyUnlockCount()
    {
        int value = 0;
        if (coreGameData.keyBookState == 1)
            value++;
        if (coreGameData.keyPillarState == 1)
            value++;
        if (coreGameData.keySkullState == 1)
            value++;
        if (coreGameData.keySunState == 1)
            value++;
        return value;
    }

    public void ResetKeyStatus()
    {
        // wailerIsDoubleSpeed is left as it is.
        coreGameData.keySkullState = 0;
        coreGameData.keyPillarState = 0;
        coreGameData.keyBookState = 0;
        coreGameData.keySunState = 0;
    }

    public void UnlockKeySkull()
    {
        // The achievement calls fire only on the first unlock of this key; repeat calls just
        // rewrite the state.
        if (coreGameData.keySkullState != 1)
        {
            GooglePlayController.main.IncrementAchivement("YOUR_ACHIEVEMENT_ID_IMPOSSIBLE_SCAVENGER", 1);
            GooglePlayController.main.UnlockAchivement("YOUR_ACHIEVEMENT_ID_KEY1_FOUND");
        }
        coreGameData.keySkullState = 1;
        // With the skull alone the count is 1 and speed stays normal; unlocking the book next
        // gives 2, so wailerIsDoubleSpeed becomes 1 and nothing here sets it back.
        if(GetKeyUnlockCount() > 1)
        {
            coreGameData.wailerIsDoubleSpeed = 1;
        }
    }
    public void UnlockKeyBook()
    {
        // Same pattern as UnlockKeySkull, with this key's achievement.
        if (coreGameData.keyBookState != 1)
        {
            GooglePlayController.main.IncrementAchivement("YOUR_ACHIEVEMENT_ID_IMPOSSIBLE_SCAVENGER", 1);
            GooglePlayController.main.UnlockAchivement("YOUR_ACHIEVEMENT_ID_KEY2_FOUND");
        }
        coreGameData.keyBookState = 1;
        if (GetKeyUnlockCount() > 1)
        {
            coreGameData.wailerIsDoubleSpeed = 1;
        }
    }
    public void UnlockKeySun()
    {
        // Same pattern as UnlockKeySkull, with this key's achievement.
        if (coreGameData.keySunState != 1)
        {
            GooglePlayController.main.IncrementAchivement("YOUR_ACHIEVEMENT_ID_IMPOSSIBLE_SCAVENGER", 1);
            GooglePlayController.main.UnlockAchivement("YOUR_ACHIEVEMENT_ID_KEY4_FOUND");
        }
        coreGameData.keySunState = 1;
        if (GetKeyUnlockCount() > 1)
        {
            coreGameData.wailerIsDoubleSpeed = 1;
        }
    }
    public void UnlockKeyPillar()
    {
        // Same pattern as UnlockKeySkull, with this key's achievement.
        if (coreGameData.keyPillarState != 1)
        {
            GooglePlayController.main.IncrementAchivement("YOUR_ACHIEVEMENT_ID_IMPOSSIBLE_SCAVENGER", 1);
            GooglePlayController.main.UnlockAchivement("YOUR_ACHIEVEMENT_ID_KEY3_FOUND");
        }
        coreGameData.keyPillarState = 1;
        if (GetKeyUnlockCount() > 1)
        {
            coreGameData.wailerIsDoubleSpeed = 1;
        }
    }

    public void UnlockTablet()
    {
        coreGameData.tabletUnlocked = 1;
    }

    public void FinalizeLoadingOfData()
    {
        // The inventory is restored first, then the scene objects found by tag.
        Inventory.main.CollectedSaveData(coreGameData);
        RestoreLevelState();
    }

    public void RestoreLevelState()
    {
        CheckItemCull();
        CheckInteractiveStates();
        CheckTriggers();
    }

    public void CheckItemCull()
    {
        // Every Item-tagged object whose UID appears anywhere in itemsPickedUp is destroyed; the
        // inner loop scans all 299 slots.
        GameObject[] allPickups = GameObject.FindGameObjectsWithTag("Item");
        for(int i = 0; i < allPickups.Length; i++)
        {
            Item pickup = allPickups[i].GetComponent<Item>();
            for (int ii = 0; ii < 299; ii++)
            {
                // found a match for this pickup - destory it since it's already been collected
                if (coreGameData.itemsPickedUp[ii] == pickup.GetComponent<UID>().id)
                {
                    Destroy(allPickups[i]);
                }
            }
        }
    }

    public void CheckInteractiveStates()
    {
        GameObject[] allInteractives = GameObject.FindGameObjectsWithTag("Interactive");
        foreach(GameObject interactiveGO in allInteractives)
        {
            Interactive interactive = interactiveGO.GetComponent<Interactive>();
            for (int ii = 0; ii < 499; ii++)
            {
                // The first matching slot wins, and its state is applied through SetState.
                if(coreGameData.interactiveUID[ii] == interactive.GetComponent<UID>().id)
                {
                    interactive.SetState(coreGameData.interactiveState[ii]);
                    break;
                }
            }
        }   
    }

    public void CheckTriggers()
    {
        GameObject[] allTriggers = GameObject.FindGameObjectsWithTag("Trigger");
        foreach (GameObject triggerGO in allTriggers)
        {
            Trigger trigger = triggerGO.GetComponent<Trigger>();
            for (int ii = 0; ii < 299; ii++)
            {
                if (coreGameData.triggersUsed[ii] == trigger.GetComponent<UID>().id)
                {
                    // DisableTrigger marks the trigger used, which blocks single-use triggers;
                    // only single-use ones are ever recorded by TriggerUsed.
                    trigger.DisableTrigger();
                    break;
                }
            }
        }
    }

    public void ItemStored(Item item)
    {
        // Takes the first free slot; when all 299 are taken, the id is not recorded.
        for(int i = 0; i < 299; i++)
        {
            if(coreGameData.itemsPickedUp[i] == 0)
            {
                coreGameData.itemsPickedUp[i] = item.GetComponent<UID>().id;
                break;
            }
        }
    }

    public void TriggerUsed(Trigger trigger)
    {
        // Same first-free-slot rule, bounded by the array's length.
        for (int i = 0; i < coreGameData.triggersUsed.Length; i++)
        {
            if (coreGameData.triggersUsed[i] == 0)
            {
                coreGameData.triggersUsed[i] = trigger.GetComponent<UID>().id;
                break;
            }
        }
    }

    public void InteractiveStateChanged(Interactive interactive)
    {
        // An id already present gets its state overwritten; otherwise the first free slot takes
        // both id and state, and with all 499 taken the change is not recorded.
        for (int i = 0; i < 499; i++)
        {
            if (coreGameData.interactiveUID[i] == interactive.GetComponent<UID>().id)
            {
                coreGameData.interactiveState[i] = interactive.interactiveState;
                return;
            }
        }
        for (int i = 0; i < 499; i++)
        {
            if (coreGameData.interactiveUID[i] == 0)
            {
                coreGameData.interactiveUID[i] = interactive.GetComponent<UID>().id;
                coreGameData.interactiveState[i] = interactive.interactiveState;
                break;
            }
        }
    }

    public void UpdateInventoryIntoData()
    {
        // Empty slots are saved as null and come back through the empty-name restore on load.
        for (int i = 0; i < 8; i++)
        {
            if (Inventory.main.items[i] == null)
            {
                coreGameData.itemsInInventory[i] = null;
            }
            else
            {
                coreGameData.itemsInInventory[i] = Inventory.main.items[i].itemName;
            }
        }
    }
}
