using UnityEngine;

public class Endgame : MonoBehaviour 
{
	public GameObject secretLetter;
	public GameObject[] endgameActors;

	void Update () 
	{
		// The P key forces the endgame and records it on the player, so a later Start in this
		// script activates it again.
		if(Input.GetKeyDown(KeyCode.P))
		{
			ActivateEndgame();
			PlayerController.main.isEndgame = true;
		}
	}

	// start
	void Start () 
	{
		// if user is in endgame, activate endgame immediately
		if(PlayerController.main.isEndgame)
		{
			ActivateEndgame();
		}

		// if secret letter can activate, activate it
		if(SaveState.main.CanActivateSecretLetter() && !PlayerController.main.isEndgame)
		{
			secretLetter.SetActive(true);
		}
	}

	void ActivateEndgame()
	{
		// activate ALL THE things
		foreach(GameObject o in endgameActors)
		{
			o.SetActive(true);
		}

		// Radio line 23 plays each time the endgame activates.
		UiController.ui.uiRadio.Talk(23);
	}
}
