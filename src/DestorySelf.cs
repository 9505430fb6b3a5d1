/*
 * Counts mCountDown down by frame time and destroys its object once it reaches zero.
 */
using UnityEngine;

public class DestorySelf : MonoBehaviour 
{
	public float mCountDown = 5.0f;

	void Update () 
	{
		mCountDown -= Time.deltaTime;

		if(mCountDown <= 0.0f)
		{
			Destroy(gameObject);
		}
	}
}
