/*
 * At start, reads the level the player rig was created on, destroys that rig, restores normal time
 * and loads either the fixed level index or that remembered level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DelayedLoadLevel : MonoBehaviour 
{
	public int level;
	public bool loadLastLevel;

	void Start () 
	{
		int lastLevel = PlayerController.main.createdOnLevel;

		Destroy(PlayerController.main.transform.parent.gameObject);

		// Time scale persists across scene loads, so a paused or slowed value would otherwise
		// carry into the next scene.
		Time.timeScale = 1;

		if(!loadLastLevel)
		{
			SceneManager.LoadScene(level);
		}
		else
		{
			SceneManager.LoadScene(lastLevel);
		}
	}

	IEnumerator LoadMain()
	{
		Debug.Log("Preparing to load");

		// preloading time
		yield return new WaitForSeconds(2.5f);

		// begin loading
		Debug.Log("Loading main menu");
		SceneManager.LoadScene(level);
	}
}
