/*
 * Plays the activation sound, starts radio chunk 0 with no callback, and activates every object in
 * lightUpHouse.
 */
using UnityEngine;

public class TriggerTurnOnHousePower : Trigger
{
	public AudioSource audioSource;
	public AudioClip soundActivate;
	public GameObject[] lightUpHouse;

	public override void TriggerActivate()
	{
		base.TriggerActivate();
		audioSource.PlayOneShot(soundActivate);
		UiController.ui.uiRadio.Talk(0, null);
		for (int i = 0; i < lightUpHouse.Length; i++)
		{
			lightUpHouse[i].SetActive(true);
		}
	}
}
