/*
 * Using the tablet unlocks it in the save and reveals its UI button and tutorial. The base result
 * then decides whether it is expended.
 */
using UnityEngine;

public class ItemTablet : Item
{
    public override bool UseItem()
    {
        UiController.ui.DisplayGenericPrompt("Security Tablet Aquired...", 1.5f);
        SaveState.main.UnlockTablet();
        UiController.ui.uiButtonSecurityTabletButton.SetActive(true);
        UiController.ui.uiTutorialCamera.SetActive(true);
        UiController.ui.ShowTutorialSecurity();

        return base.UseItem();
    }
}
