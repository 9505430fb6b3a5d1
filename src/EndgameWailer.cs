/*
 * While a Player-tagged collider is inside this trigger, the wailer object is shown and the dream
 * effect flag is on; leaving reverses both.
 */
using UnityEngine;

public class EndgameWailer : MonoBehaviour 
{
	public GameObject wailerObject;

    void OnTriggerEnter(Collider c)
	{
		if(c.tag == "Player")
		{
			wailerObject.SetActive(true);
			PlayerController.main.useDreamFx = true;
		}
	}

	void OnTriggerExit(Collider c)
	{
		if(c.tag == "Player")
		{
			wailerObject.SetActive(false);
			PlayerController.main.useDreamFx = false;
		}
	}
}
