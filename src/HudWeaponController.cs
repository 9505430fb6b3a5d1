/*
 * Routes the seven item-use actions to their HudUseItem. Each UseItem_ method starts that item's
 * timed use and closes the inventory. DisableAllHudWeapons cancels all seven at once.
 */
using UnityEngine;

public class HudWeaponController : MonoBehaviour 
{
	public HudUseItem useItemSaniT;
	public HudUseItem useItemEffigy;
	public HudUseItem useItemSecurityScanner;
	public HudUseItem useItemAdrenaline;
	public HudUseItem useItemSanityProtect;
	public HudUseItem useItemNoiseMaker;
	public HudUseItem useItemMotionTracker;

	public void UseItem_SaniT()
	{
		useItemSaniT.StartUsage();
        UiController.ui.ToggleInventory(false);
    }

	public void UseItem_Effigy()
	{
		useItemEffigy.StartUsage();
        UiController.ui.ToggleInventory(false);
    }

	public void UseItem_SecurityScanner()
	{
		useItemSecurityScanner.StartUsage();
        UiController.ui.ToggleInventory(false);
    }

	public void UseItem_Adrenaline()
	{
		useItemAdrenaline.StartUsage();
        UiController.ui.ToggleInventory(false);
    }

	public void UseItem_SanityProtect()
	{
		useItemSanityProtect.StartUsage();
        UiController.ui.ToggleInventory(false);
    }

	public void UseItem_NoiseMaker()
	{
		useItemNoiseMaker.StartUsage();
        UiController.ui.ToggleInventory(false);
    }

	public void UseItem_MotionTracker()
	{
		useItemMotionTracker.StartUsage();
        UiController.ui.ToggleInventory(false);
    }

	/// <summary>
	/// Cancel runs on every item, in use or not. Each call frees the player, stops camera animation
	/// and reveals the UI, so this also clears any lock those items hold.
	/// </summary>
	public void DisableAllHudWeapons()
	{
		useItemSaniT.Cancel();
		useItemEffigy.Cancel();
		useItemSecurityScanner.Cancel();
		useItemAdrenaline.Cancel();
		useItemSanityProtect.Cancel();
		useItemNoiseMaker.Cancel();
		useItemMotionTracker.Cancel();
	}
}
