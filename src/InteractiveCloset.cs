/*
 * Lets the player hide in a closet. Interact calls Enter, which locks movement and look, hides the
 * UI and disables the player's colliders. After delays, Enter slides the player to playerPosEnter
 * and offers a leave button. Leave slides them to playerPosExit, and LeaveAnimated restores
 * control, colliders, UI and the closet's starting animation. LateUpdate eases the player camera
 * toward the closet's camera point and sets the breathing volume from the wailer's shock.
 * FixedUpdate plays a single smash when the wailer grabs the player in this closet.
 */
using UnityEngine;
using System.Collections;

public class InteractiveCloset : Interactive 
{
    public GameObject[] handObjects;
    public Animation anim;

    public Transform playerPosEnter, playerPosExit, wailerPos;
    public AudioClip soundOpen, soundClose, smashClip;

	public ParticleSystem smashFx;

	public Transform cameraTransform;

	private bool isInUse;

	public AnimationClip startingClip;

	private bool breakOpen;

	public AudioSource breathingSource;

    public override void Interact()
    {
        base.Interact();
        Enter();
    }

    private void SetHands(bool setTo)
    {
        foreach (GameObject g in handObjects)
        {
            g.SetActive(setTo);
        }
    }

    void Enter()
    {
        audioSource.PlayOneShot(soundOpen);

        // Recorded so FixedUpdate can tell that a wailer grab concerns this closet and not another
        // one.
        PlayerController.main.currentCloset = this;

        isInUse = true;

        // play anim
        anim.CrossFade("closet", 0.15f);

        // show hands
        SetHands(true);
        
		// lock player controllers
		PlayerController.main.playerMoveComponent.LockPlayer();
		PlayerController.main.playerLookComponent.LockPlayer();
        
        // Facing is set to the exit point's rotation on entry, while the look controller is
        // locked.
        PlayerController.main.playerLookComponent.SetRotation(playerPosExit.eulerAngles);

        // hide UI
        UiController.ui.HideGameplayElements(true);

		// snap player
        PlayerController.main.cameraIsAnimating = true;
        // Both colliders stay off while InterpPlayerPos moves the player by direct position
        // writes, and are restored only in LeaveAnimated.
        PlayerController.main.GetComponent<CharacterController>().enabled = false;
        PlayerController.main.GetComponent<CapsuleCollider>().enabled = false;
        StartCoroutine(WaitToEnableButton());
    }

    IEnumerator WaitToEnableButton()
    {
        yield return new WaitForSeconds(1.0f);
        // The slide starts 1 s into the enter animation. The leave button appears 1.5 s later, and
        // not at all if the wailer has grabbed the player by then.
        StartCoroutine(InterpPlayerPos(playerPosEnter.position));
        yield return new WaitForSeconds(1.5f);
        if (!PlayerController.main.beingGrabbedByWailer)
            UiController.ui.ToggleClosetLeaveButton();      
    }

    IEnumerator InterpPlayerPos(Vector3 targ)
    {
        float t = 0.0f;
        Vector3 startpos = PlayerController.main.transform.position;
        // t grows by deltaTime/0.4 each frame, so the slide takes about 0.4 s, roughly 24 frames
        // at 60 fps. The loop exits once t reaches 1, so the last position written is just short
        // of targ. A wailer grab stops the slide where it is.
        while (!PlayerController.main.beingGrabbedByWailer && t < 1.0)
        {
            PlayerController.main.transform.position = Vector3.Lerp(startpos, targ, t);
            t += Time.deltaTime / 0.4f; // divide by the total time you want for interpolation
            yield return null;
        }
    }

    public void Leave()
    {
        audioSource.PlayOneShot(soundClose);
        anim.CrossFade("leave", 0.15f);
        // Pairs with the toggle made in WaitToEnableButton on entry.
        UiController.ui.ToggleClosetLeaveButton();
        StartCoroutine(LeaveAnimated());
    }

    IEnumerator LeaveAnimated() // play leave anim
    {
        StartCoroutine(InterpPlayerPos(playerPosExit.position));

        // The 1.52 s wait covers the slide out before control is returned.
        yield return new WaitForSeconds(1.52f);

        // Clearing isInUse stops LateUpdate's camera easing and drops the breathing volume to
        // zero.
        isInUse = false;
        // turn off hands
        SetHands(false);
        
        PlayerController.main.playerMoveComponent.FreePlayer();
        PlayerController.main.playerLookComponent.FreePlayer();
        // reveal ui
        UiController.ui.RevealGameplayElements(false);

		// unfollow camera
        PlayerController.main.cameraIsAnimating = false;

        PlayerController.main.GetComponent<CharacterController>().enabled = true;
        PlayerController.main.GetComponent<CapsuleCollider>().enabled = true;

        // Stops the leave animation and replays startingClip from the start.
        this.anim.Stop();

        this.anim.clip = this.startingClip;
        this.anim.Play();
        this.SetInteractiveReady();

        // Done after cameraIsAnimating is cleared, returning the camera to its parent's origin and
        // rotation.
        PlayerController.main.cameraTransform.localPosition = Vector3.zero;
        PlayerController.main.cameraTransform.localEulerAngles = Vector3.zero;
    }

    void FixedUpdate()
    {
        CheckInteractiveRange();

        // breakOpen latches after the first smash and is never cleared in this class, so the smash
        // plays at most once per closet.
        if (!breakOpen && PlayerController.main.beingGrabbedByWailer && PlayerController.main.currentCloset == this) {
            breakOpen = true;

            // play "broken" animation
            this.anim.CrossFade("breakopen", 0.1f);

            // smash fx
            this.smashFx.Play(true);
            this.audioSource.PlayOneShot(this.smashClip);

            this.breathingSource.Stop();
        }
    }

    void LateUpdate()
    {
        // Shock is clamped to 0–1, so 1.7 gives full volume and -0.2 gives silence; when the
        // closet is not in use the source is muted.
        breathingSource.volume = isInUse ? Mathf.Clamp(AiController.ai.wailer.playerShockFromWailer, 0f, 1f) : 0f;

        // During a grab this class leaves the camera alone, and the grab check comes before the
        // in-use easing.
        if (PlayerController.main.beingGrabbedByWailer) 
	    {
            // wailer is grabbing you
	    }
	    else if(isInUse)
        {
            // slight animation to the closet's animation
			PlayerController.main.cameraTransform.position = Vector3.Lerp(
				PlayerController.main.cameraTransform.position, cameraTransform.position, 15f * Time.deltaTime);

			PlayerController.main.cameraTransform.eulerAngles = new Vector3(
				Mathf.LerpAngle(PlayerController.main.cameraTransform.eulerAngles.x, cameraTransform.eulerAngles.x, 15f * Time.deltaTime),
				Mathf.LerpAngle(PlayerController.main.cameraTransform.eulerAngles.y, cameraTransform.eulerAngles.y, 15f * Time.deltaTime),
				Mathf.LerpAngle(PlayerController.main.cameraTransform.eulerAngles.z, cameraTransform.eulerAngles.z, 15f * Time.deltaTime)
			);
        }
    }
}
