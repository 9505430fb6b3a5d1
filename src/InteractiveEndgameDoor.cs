/*
 * Lets the player leave only in the endgame. Fortune at or below zero unlocks the failure
 * achievement, and any higher fortune the success one; either way PlayerController loads level 14.
 * Before the endgame a prompt shows and the door is made ready again.
 */
using UnityEngine;

public class InteractiveEndgameDoor : Interactive 
{
	// on interact
	public override void Interact()
	{
		base.Interact();

		// check endgame
		if(PlayerController.main.isEndgame)
		{
			if(PlayerController.main.playerVitalsComponent.currentFortune <= 0)
			{
				// failure
				GooglePlayController.main.UnlockAchivement("YOUR_ACHIEVEMENT_ID_ENDGAME_FAILURE");
			}
			else
			{
				// success in endgame
				GooglePlayController.main.UnlockAchivement("YOUR_ACHIEVEMENT_ID_ENDGAME_SUCCESS");
			}

			// load
			PlayerController.main.LoadLevel(14, 0, 2);
		}
		else
		{
			// not until endgame time
			UiController.ui.DisplayGenericPrompt("I'm not ready to leave yet...", 2f);
            SetInteractiveReady();
		}
	}
}
