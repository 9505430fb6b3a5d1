/*
 * Saves the game through SaveState whenever this trigger activates.
 */
using UnityEngine;

public class TriggerSaveGame : Trigger
{
	public override void TriggerActivate()
	{
		base.TriggerActivate();
		SaveState.main.SaveGame();
	}
}
