using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutsceneEnding : MonoBehaviour 
{
	public Animation[] anims;
	public AudioSource source;
	public GameObject gunshot;

	// start
	void Start () 
	{
		StartCoroutine(WaitForLoad());
		// Removes the player rig's parent object, taking the player camera and controllers out of
		// the scene for the cutscene.
		Destroy(PlayerController.main.transform.parent.gameObject);
	}

	IEnumerator WaitForLoad()
	{
		yield return new WaitForSeconds(1f);

		// play animations
		foreach(Animation a in anims)
		{
			a.Play();
		}

		// audio
		source.Play();

		// wait till time it to play shot
		yield return new WaitForSeconds(20.6f);

		// enable shot
		gunshot.SetActive(true);

		// The gunshot object is shown for only a tenth of a second, as a flash.
		yield return new WaitForSeconds(0.1f);

		gunshot.SetActive(false);
	}
}
