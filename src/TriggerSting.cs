/*
 * Plays scareSound once, then shows scareObject with the player's dream effect turned on for
 * holdTime seconds (0.1 by default) before hiding both.
 */
using System.Collections;
using UnityEngine;

public class TriggerSting : Trigger
{
	public GameObject scareObject;
	public AudioClip scareSound;
	public float holdTime = 0.1f;
	public AudioSource audioSource;

	public override void TriggerActivate()
	{
		base.TriggerActivate();
		audioSource.PlayOneShot(scareSound);
		StartCoroutine(ScareTrigger());
	}

	IEnumerator ScareTrigger()
	{
		PlayerController.main.useDreamFx = true;
		scareObject.SetActive(true);
		yield return new WaitForSeconds(holdTime);
		scareObject.SetActive(false);
		PlayerController.main.useDreamFx = false;
	}
}
