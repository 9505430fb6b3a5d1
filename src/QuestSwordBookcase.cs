/*
 * Opens a bookcase when four swords are turned to a set pattern. On a match it disables the
 * swords, plays a sound, activates the linked objects and slides the bookcase down over about two
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestSwordBookcase : MonoBehaviour
{
    public InteractiveQuestTurnSword[] swordSequence;
    public AudioSource audioSource;
    public AudioClip activationSound;
    public GameObject activateObject;
    public GameObject[] activateAdditional;

    public void CheckSequence()
    {
        // Angles are compared exactly, so each sword must report precisely 180 or 0.
        if (swordSequence[0].GetAngle() == 180 &&
            swordSequence[1].GetAngle() == 0 &&
            swordSequence[2].GetAngle() == 0 &&
            swordSequence[3].GetAngle() == 180)
        {
            StartCoroutine(Finished());
        }
    }

    private IEnumerator Finished()
    {
        // Waits one frame before acting.
        yield return null;
        foreach (InteractiveQuestTurnSword sword in swordSequence)
        {
            // Disabling the swords locks the solved pattern in place.
            sword.DisableInteractive();
        }
        audioSource.PlayOneShot(activationSound);
        if(activateObject)
        {
            activateObject.SetActive(true);
        }
        foreach (GameObject additional in activateAdditional)
        {
            additional.SetActive(true);
        }
        float t = 0;
        // These world positions are fixed, so the slide ignores where the bookcase is placed.
        Vector3 startPos = new Vector3(-47.33f, -2f, 5.121f);
        Vector3 endPos = new Vector3(-47.33f, -5.03f, 5.121f);
        while (t < 1)
        {
            transform.position = Vector3.Lerp(startPos, endPos, t);
            // t rises by half the frame time, so the slide takes about two seconds.
            t += Time.deltaTime / 2;
            yield return null;
        }
    }
}
