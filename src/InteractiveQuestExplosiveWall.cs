using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractiveQuestExplosiveWall : Interactive 
{
	public AudioClip soundWick;
	public AudioClip soundExplosion;
	public GameObject fxExplosion;
	public GameObject wallToRemove;

	// dyno
	public GameObject dynamiteObject;

	// cinematic
	public GameObject cinematicObject;
	public GameObject explosionLight;

	// on interact
	public override void Interact()
	{
		base.Interact();

		// check inv items
		bool hasDynamite = Inventory.main.TryFindItem("Dynamite");
		bool hasLighter = Inventory.main.TryFindItem("Lighter");

		// complex messaging
		if((hasLighter && !hasDynamite) || (!hasLighter && !hasDynamite))
		{
			// Only the failure prompts re-arm the wall; after planting it stays used.
			UiController.ui.DisplayGenericPrompt("I need something to break this...", 2.5f);
            SetInteractiveReady();
            return;
		}

		// complex messaging
		if(hasDynamite && !hasLighter)
		{
			// Past the first check dynamite is held, so this only catches a missing lighter.
			UiController.ui.DisplayGenericPrompt("I need a lighter...", 2.5f);
            SetInteractiveReady();
            return;
		}

		// go ahead
		if(hasDynamite && hasLighter)
		{
			// play sound
			audioSource.PlayOneShot(soundWick);

			// show wick
			dynamiteObject.SetActive(true);

			// begin explode sequence
			StartCoroutine(ExplodeSequence());

			// update state
			UpdateAndSaveState(5);

			// remove dyno
			Inventory.main.FindAndExpend("Dynamite");
		}
	}

	/// <summary>
	/// Timeline: 1 s, a 7 s countdown, the explosion at 8 s, the wall gone at 8.1 s, and the
	/// cinematic ending 7.15 s later, about 15.25 s in all.
	/// </summary>
	IEnumerator ExplodeSequence()
	{
		// cinematic & message
		cinematicObject.SetActive(true);
		UiController.ui.DisplayGenericPrompt("Dynamite planted!", 0.5f);

		yield return new WaitForSeconds(1f);

		// wait a bit
		for(int countdown = 7; countdown > 0; countdown --)
		{
			yield return new WaitForSeconds(1f);
		}

		// boom, audio, fx, light
		audioSource.PlayOneShot(soundExplosion);
		fxExplosion.SetActive(true);
		dynamiteObject.SetActive(false);
		explosionLight.SetActive(true);

		// wall destroy
		yield return new WaitForSeconds(0.1f);
		wallToRemove.SetActive(false);
		// The box collider goes with the wall, so the spot can't be interacted with again.
		GetComponent<BoxCollider>().enabled = false;

		// turn off explosion light
		explosionLight.SetActive(false);

		// wait till cinematic completion
		yield return new WaitForSeconds(7.15f);
		cinematicObject.SetActive(false);

		// set wailer location
		AiController.ai.SetWailerAwareOfPlayer();
	}

	public override void SetState(int state)
	{
		base.SetState(state);

		// State 5 is saved the moment the dynamite is planted, so a reload shows the wall gone
		// without the explosion sequence.
		if(state == 5)
		{
			wallToRemove.SetActive(false);
			GetComponent<BoxCollider>().enabled = false;
		}
	}
}
