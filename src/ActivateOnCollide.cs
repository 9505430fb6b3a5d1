/*
 * On the first Player-tagged entry into this trigger, switches on every activateOnHit object and,
 * when destroyPost is set, destroys this object.
 */
using UnityEngine;

public class ActivateOnCollide : MonoBehaviour 
{
	bool triggered;

	public GameObject[] activateOnHit;
	public bool destroyPost;

	public void OnTriggerEnter(Collider c)
	{
		if(c.tag == "Player")
		{
			if(!triggered)
			{
				triggered = true;

				foreach(GameObject s in activateOnHit)
				{
					s.SetActive(true);
				}

				if(destroyPost)
				{
					Destroy(gameObject);
				}
			}
		}
	}
}
