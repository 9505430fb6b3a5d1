/*
 * Holds the player's items in fixed slots, where null means empty, and tracks one selected slot.
 * It rebuilds slots from save data, using itemManifest as a set of templates looked up by name.
 * The UI selects a slot, then UseSelectedItem or DropSelectedItem acts on it and clears the UI
 * selection. An item's UseItem result decides whether its slot is emptied. Name lookups return the
 * first slot whose itemName matches.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public static Inventory main;

    public Item[] items;
    public Item[] itemManifest;


    /// <summary>
    /// Slot index of the current selection, or -1 when nothing is selected.
    /// </summary>
    int selectedItem = -1;

    void Awake()
    {
        if (main == null)
        {
            main = this;
        }
    }

    /// <summary>
    /// Fills the first empty slot. When none is free it shows a prompt and returns false.
    /// </summary>
    public bool AddItem(Item item)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == null)
            {
                items[i] = item;
                return true;
            }
        }
        UiController.ui.DisplayGenericPrompt("Inventory Full!", 1f);
        return false;
    }

    /// <summary>
    /// Only clears the slot reference; the item's object itself is left in place.
    /// </summary>
    public void ExpendItemByIndex(int i)
    {
        Debug.Log("Expending Item " + i);
        items[i] = null;

    }

    /// <summary>
    /// Expects a non-null item in the slot, which is dropped one unit below the player's position.
    /// </summary>
    public bool DropByIndex(int index)
    {
        if (items[index].canBeDropped == true)
        {
            items[index].Drop(PlayerController.main.transform.position - new Vector3(0f, 1f, 0f) );
            items[index] = null;
            return true;
        }
        return false;
    }

    public bool FindAndExpend(string name)
    {
        int index = TryFindItemIndex(name);
        if (index == -1)
        {
            return false;
        }
        ExpendItemByIndex(index);
        return true;
    }

    public Item TryFindItem(string name)
    {
        int i = TryFindItemIndex(name);
        if (i == -1)
        {
            return null;
        }
        return items[i];
    }

    public int TryFindItemIndex(string name)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null )
            {
                if (items[i].itemName == name)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    public void ResetInventoryState()
    {
        selectedItem = -1;
    }

    /// <summary>
    /// Selecting an empty slot clears the selection instead.
    /// </summary>
    public void SelectItem(int index)
    {
        if (items[index] == null)
        {
            selectedItem = -1;
            return;
        }
        selectedItem = index;
    }

    public void DeselectItem()
    {
        selectedItem = -1;
    }

    /// <summary>
    /// The use message is shown before UseItem runs, so it appears whether or not the use succeeds.
    /// </summary>
    public void UseSelectedItem()
    {
        if (selectedItem == -1)
        {
            return;
        }
        UiController.ui.DisplayInventoryPrompt(items[selectedItem].UseItemMessage(), 1f);
        int i = selectedItem;
        if (items[selectedItem].UseItem() == true)
        {
            ExpendItemByIndex(i);
        }
        UiController.ui.ItemClearSelection();
    }

    public void DropSelectedItem()
    {
        if (selectedItem == -1)
        {
            return;
        }
        DropByIndex(selectedItem);
        UiController.ui.ItemClearSelection();
    }

    /// <summary>
    /// Reads the first eight saved names, so both arrays need at least eight entries. Each
    /// non-empty name is cloned from the first matching manifest template and kept inactive under
    /// this object. Empty or unmatched names leave the slot as it was.
    /// </summary>
    public void CollectedSaveData(SaveState.GameData dat)
    {
        for (int i = 0; i < 8; i++)
        {
            if (string.IsNullOrEmpty(dat.itemsInInventory[i]) == false)
            {
                foreach(Item template in itemManifest)
                {
                    if (template.itemName == dat.itemsInInventory[i])
                    {
                        Transform itemInstance = Instantiate(template.transform, Vector3.zero, Quaternion.identity);
                        itemInstance.gameObject.SetActive(false);
                        itemInstance.parent = transform;
                        items[i] = itemInstance.GetComponent<Item>();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the manifest template itself, not a clone.
    /// </summary>
    public Item PullFromManifest(string name)
    {
        foreach (Item item in itemManifest)
        {
            if (item != null)
            {
                if (item.itemName == name)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Writes the name into the first empty entry of the 32 storage entries and returns that index
    /// divided by four, so entry 9 returns 2. Returns -1 when all are filled. The item stays in the
    /// inventory.
    /// </summary>
    public int ShiftItemToStorage(Item item)
    {
        for (int i = 0; i < 32; i++)
        {
            if (string.IsNullOrEmpty(SaveState.main.coreGameData.itemsInStorageBox[i]) == true)
            {
                SaveState.main.coreGameData.itemsInStorageBox[i] = item.itemName;
                return i / 4;
            }
        }
        return -1;
    }
}
