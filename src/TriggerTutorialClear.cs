/*
 * Empties and hides the tutorial prompt text and resets the current prompt to None.
 */
using UnityEngine;

public class TriggerTutorialClear : Trigger
{
	public override void TriggerActivate()
	{
		UiController.ui.ClearTutorialPrompt();
	}
}
