/*
 * Shows setText as the tutorial prompt and records prompt as the current one.
 */
using UnityEngine;

public class TriggerTutorialSetText : Trigger
{
	public string setText;
	public UiController.TutorialPrompt prompt;

	public override void TriggerActivate()
	{
		UiController.ui.DisplayTutorialPrompt(setText, prompt);
	}
}
