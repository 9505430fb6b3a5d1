using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutsceneIntro : MonoBehaviour 
{
	public AudioSource source;
	public AudioClip startClip, endClip;
	public AudioSource getUpSource;
	public AudioSource enterMusicSource;
	public GameObject gate;
	public AudioSource gateSource;

    public void Start() 
	{
		StartCoroutine(Sequence());
	}

	/// <summary>
	/// startClip plays up front. After 15 s, endClip replaces it and plays as the gate opens.
	/// </summary>
	IEnumerator Sequence()
	{
		// lie down
		source.clip = startClip;
		source.Play();

		// audio
		yield return new WaitForSeconds(15f);
		source.clip = endClip;
		source.Play();

		// gate opens
		gateSource.Play();
		enterMusicSource.Play();
		gate.SetActive(false);

		// audio
		yield return new WaitForSeconds(5.8f);
		// The get-up sound lands 15 + 5.8 = 20.8 s after Start.
		getUpSource.Play();
	}
}
