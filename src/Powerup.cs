/*
 * Runs a timed item effect. ActivatePowerup either extends a same-type powerup already in the
 * scene and destroys itself, or starts a one-second countdown. The countdown calls StartUsage,
 * then TickUsage each second, then EndUsage, and then destroys the object. Subclasses override
 * these three hooks, and the UI vitals panel gets the remaining time on each tick and -1 at the
 * end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Powerup : MonoBehaviour
{
    public Item.UseItemType type;
    public int startTime = 10;
    public int currentTime;
    public bool cancelPowerup;

    private bool AlreadyHasPowerup()
    {
        foreach (GameObject powerupObj in GameObject.FindGameObjectsWithTag("Powerup"))
        {
            Powerup powerup = powerupObj.GetComponent<Powerup>();
            // Excluding this object keeps the new, also tagged, powerup from matching itself; the
            // first other match gets this startTime added.
            if (powerup.type == this.type && powerupObj != this.gameObject)
            {
                powerup.currentTime += this.startTime;
                return true;
            }
        }
        return false;
    }

    public virtual void ActivatePowerup()
    {
        if(AlreadyHasPowerup())
        {
            Destroy(gameObject);
            return;
        }
        UiController.ui.uiVitals.ActivateItemUsage(type, startTime);
        StartCoroutine(CountdownTimer());
        StartUsage();
    }

    IEnumerator CountdownTimer()
    {
        currentTime = startTime;
        // With startTime 10 the loop runs 11 times, counting 9 down to -1; cancelPowerup is read
        // only here, so a cancel takes effect after the current second.
        while (currentTime > -1 && cancelPowerup == false)
        {
            yield return new WaitForSeconds(1.0f);

            // Holds the countdown while this camera condition lasts, so no time is spent then.
            while (PlayerController.main.cameraIsAnimating && PlayerController.main.currentCloset == null)
                yield return null;

            currentTime--;
            UiController.ui.uiVitals.UpdateItemTime(type, currentTime);
            TickUsage();
        }
        UiController.ui.uiVitals.UpdateItemTime(type, -1);
        EndUsage();
        Destroy(this.gameObject);
    }

    public virtual void CancelUsage()
    {
        cancelPowerup = true;
    }

    public virtual void StartUsage()
    {

    }
    public virtual void EndUsage()
    {

    }
    public virtual void TickUsage()
    {

    }
}
