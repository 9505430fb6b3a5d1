/*
 * Hinged door that the player taps to open or close, optionally held shut by a lock flag, a key
 * item, an endgame restriction or a level change, and which monsters can batter down. Interact
 * routes the tap and AttemptUseKey spends a key from the inventory. The AnimateDoor coroutine
 * swings the door on its local Z axis, then saves state 2 for open or 1 for closed, and SetState
 * restores those codes on load. Collision callbacks feed DamageDoor, which steps through damage
 * phases and finally spawns debris and destroys the door.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Door : Interactive
{
    //Addt. SFX
    public AudioClip openSound;
    public AudioClip closeSound;
    public AudioClip lockedSound;

    public bool canBeUsedInEndgame;

    //Door state
    public float openAmount;
    /// <summary>
    /// Flipped only at the end of AnimateDoor or by SetState, so during a swing it still holds the
    /// state the door is leaving; the target angle and PlayInteractSound both read it that way.
    /// </summary>
    bool isOpen;
    //Locked
    public bool locked;
    public ItemKey needsKey;
    public string lockedMessage = "Locked";
    //Use Door
    public int loadLevelOnUse = -1;
    public int loadLevelSpawnPoint;
    public int loadLevelDoorTransition;

    //Combat state
    public float doorHealth = 100.0f;
    /// <summary>
    /// Copied from doorHealth in Start; DamageDoor compares it against fractions of doorHealth.
    /// </summary>
    float currentDoorHealth;
    /// <summary>
    /// Counts damage thresholds already passed, from 0 to 5; each branch in DamageDoor fires only
    /// for its own phase, so each effect plays once.
    /// </summary>
    int doorDamageMeshPhase;
    //Combat models
    public MeshRenderer[] doorRenderers;
    //Combat SFX
    public AudioClip[] soundDoorHit;
    public AudioClip soundDoorUnlock;
    //Combat VFX
    public ParticleSystem fxOnDoorDamage;
    public Transform fxDestroyedDoor;
    public Transform fxDestroyedDoorSpawn;
    public AudioSource doorDamageSource;

    void Start()
    {
        currentDoorHealth = doorHealth;
    }

    //-----USE LOCKED DOOR-----
    public void UnlockAndOpen()
    {
        // Clears the lock before Interact so the tap gets past the locked branch, then saves state
        // 2 at once, before the swing has finished.
        locked = false;
        Interact();
        UpdateAndSaveState(2);
    }
    bool AttemptUseKey()
    {
        if (needsKey == null)
        {
            return false;
        }

        // FindAndExpend removes the key from the inventory when found; clearing needsKey
        // afterwards lets later taps open the door without a key, and DamageDoor no longer ignores
        // the door.
        bool found = Inventory.main.FindAndExpend(needsKey.itemName);

        if (found)
        {
            UiController.ui.DisplayGenericPrompt("Door unlocked...", 1.5f);
            needsKey = null;

            audioSource.PlayOneShot(soundDoorUnlock);
        }

        return found;
    }

    //-----INTERACT-----
    public override void Interact()
    {
        // Checked before base.Interact, so a door barred in the endgame plays no sound and is not
        // marked in use.
        if (PlayerController.main.isEndgame && canBeUsedInEndgame == false)
        {
            return;
        }

        base.Interact();

        if (locked == true)
        {
            UiController.ui.DisplayGenericPrompt(lockedMessage, 2);
            audioSource.PlayOneShot(lockedSound);
            // Releases the in-use flag set by base.Interact so the player can try again.
            SetInteractiveReady();

            return;
        }
        // A door with a level index hands off to the level load and never animates;
        // SetInteractiveReady is not called, so it stays marked in use.
        if (loadLevelOnUse != -1)
        {
            PlayerController.main.LoadLevel(loadLevelOnUse, loadLevelSpawnPoint, loadLevelDoorTransition);
            return;
        }

        // AttemptUseKey returns false both when no key is required and when the key is missing;
        // the check below tells those apart by whether needsKey is still set.
        bool keyFound = AttemptUseKey();

        //Open old door / Use Key to Open
        if (needsKey == null || keyFound)
        {
            StartCoroutine(AnimateDoor(keyFound));
        }
        //Locked
        else
        {
            UiController.ui.DisplayKeyPrompt("");
            audioSource.PlayOneShot(lockedSound);
            SetInteractiveReady();
        }
    }
    IEnumerator AnimateDoor(bool isUsingKey)
    {
        // With a key, the swing waits 1.2 seconds so the unlock prompt and sound from
        // AttemptUseKey come first.
        if (isUsingKey) yield return new WaitForSeconds(1.2f);

        float t = 0;
        PlayInteractSound();

        float startRot = transform.localEulerAngles.z;
        // LerpAngle takes the short way round, so a swing from 350 to 10 degrees passes through 0
        // and covers 20 degrees.
        float targetRot = isOpen ? 0 : openAmount;

        while (t < 1)
        {
            transform.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(startRot, targetRot, t));

            // Dividing by 0.5 makes the swing last half a second: at 60 frames per second t grows
            // by about 0.033 a frame, so about 30 frames.
            t += Time.deltaTime / 0.5f;
            yield return null;
        }

        isOpen = !isOpen;
        SetInteractiveReady();

        // Saved after the toggle: 2 when the door is now open, 1 when it is now closed.
        UpdateAndSaveState((isOpen == true) ? 2 : 1);
    }

    //-----LOAD STATE-----
    public override void SetState(int state)
    {
        base.SetState(state);

        // Both codes clear the lock and key, because AnimateDoor and UnlockAndOpen only save after
        // the door has been unlocked.
        if (state == 2)
        {
            //Open
            locked = false;
            needsKey = null;
            isOpen = true;

            transform.localEulerAngles = new Vector3(0, 0, openAmount);
        }
        else if (state == 1)
        {
            //Closed
            locked = false;
            needsKey = null;
            // Closed keeps the current rotation; only state 2 moves the door.
            isOpen = false;
        }
    }

    //-----PLAY SFX-----
    public override void PlayInteractSound()
    {
        // Called before isOpen flips, so a closed door plays openSound and an open one plays
        // closeSound.
        audioSource.PlayOneShot((isOpen) ? closeSound : openSound);
    }

    //-----DAMAGE DOOR-----
    //Enter
    public void OnCollisionStay(Collision c)
    {
        if (c.transform.tag == "Monster")
        {
            // Runs every physics step while in contact, and Time.deltaTime there is the fixed
            // step, so health drains about one unit per second; a doorHealth of 100 lasts roughly
            // 100 seconds.
            DamageDoor(Time.deltaTime);
        }
    }
    public void OnCollisionEnter(Collision c)
    {
        if (c.transform.tag == "Monster")
        {
            // doorDamageSource is audible only while a Monster-tagged collider touches the door;
            // OnCollisionExit sets it back to 0.
            doorDamageSource.volume = 1;
        }
    }
    public void OnCollisionExit(Collision c)
    {
        if (c.transform.tag == "Monster")
        {
            doorDamageSource.volume = 0;
        }
    }
    //Damage
    public void DamageDoor(float amount)
    {
        // Locked doors and doors that still need a key take no damage.
        if (locked == true || needsKey != null)
        {
            return;
        }

        // With a doorHealth of 100 the thresholds fall at 75, 65, 50, 30 and 15. The else-if chain
        // advances at most one phase per call, so one large hit that skips several thresholds
        // plays one phase, and the rest follow on later calls.
        currentDoorHealth -= amount;

        //Door Damage Mesh
        if (currentDoorHealth < doorHealth * 0.75f && doorDamageMeshPhase == 0)
        {
            audioSource.PlayOneShot(soundDoorHit[Random.Range(0, soundDoorHit.Length)]);
            doorDamageMeshPhase++;

            fxOnDoorDamage.Play();
            PlayerController.main.CameraShake(1, 0.15f);
        }
        else if (currentDoorHealth < doorHealth * 0.65f && doorDamageMeshPhase == 1)
        {
            // The second threshold swaps to the first damaged mesh and the fourth to the second,
            // so doorRenderers needs at least three entries.
            doorRenderers[0].enabled = false;
            doorRenderers[1].enabled = true;

            audioSource.PlayOneShot(soundDoorHit[Random.Range(0, soundDoorHit.Length)]);
            doorDamageMeshPhase++;

            fxOnDoorDamage.Play();
            PlayerController.main.CameraShake(1, 0.15f);
        }
        else if (currentDoorHealth < doorHealth * 0.50f && doorDamageMeshPhase == 2)
        {
            audioSource.PlayOneShot(soundDoorHit[Random.Range(0, soundDoorHit.Length)]);
            doorDamageMeshPhase++;

            fxOnDoorDamage.Play();
            PlayerController.main.CameraShake(1, 0.15f);
        }
        else if (currentDoorHealth < doorHealth * 0.30f && doorDamageMeshPhase == 3)
        {
            doorRenderers[1].enabled = false;
            doorRenderers[2].enabled = true;

            audioSource.PlayOneShot(soundDoorHit[Random.Range(0, soundDoorHit.Length)]);
            doorDamageMeshPhase++;

            fxOnDoorDamage.Play();
            PlayerController.main.CameraShake(1, 0.15f);
        }
        else if (currentDoorHealth < doorHealth * 0.15f && doorDamageMeshPhase == 4)
        {
            audioSource.PlayOneShot(soundDoorHit[Random.Range(0, soundDoorHit.Length)]);
            doorDamageMeshPhase++;

            fxOnDoorDamage.Play();
            PlayerController.main.CameraShake(1, 0.15f);
        }

        //Door Destroy
        if (currentDoorHealth <= 0)
        {
            // Destruction is checked apart from the phases, so it fires even if some phase effects
            // never played; the debris spawns at fxDestroyedDoorSpawn before the door object is
            // destroyed.
            Instantiate(fxDestroyedDoor, fxDestroyedDoorSpawn.position, fxDestroyedDoorSpawn.rotation);
            PlayerController.main.CameraShake(3, 0.2f);
            Destroy(gameObject);
        }
    }
}
