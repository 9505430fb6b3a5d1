/*
 * A player-only trigger volume whose TriggerActivate hook subclasses fill in; single-use triggers
 * fire once and are recorded in SaveState, so they stay spent after a load.
 */
using UnityEngine;

public class Trigger : MonoBehaviour
{
    public bool detectCollision = true;
    public bool singleUse = true;
    private bool used;

    public virtual void TriggerActivate()
    {

    }

    void OnTriggerEnter(Collider c)
    {
        if (detectCollision == false)
            return;
        if(c.tag == "Player")
        {
            if(singleUse == true && used == true)
            {
                return;
            }
            
            // Set for multi-use triggers too, but only single-use ones check it.
            used = true;

            TriggerActivate();

            if (singleUse == true)
            {
                SaveState.main.TriggerUsed(this);
            }
        }
    }

    public void DisableTrigger()
    {
        used = true;
    }
}
