/*
 * Plays a timed item-use animation. StartUsage shows this object, locks the player and hides the
 * UI. Each physics step then advances a timer that fires ActivateItem once after activationTime
 * and calls Cancel after usageTime. Cancel frees the player, shows the UI and hides the object
 * again. Every frame the player camera's local rotation eases toward camAttach.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HudUseItem : MonoBehaviour 
{
	public Transform camAttach;
	public AudioClip playSound;
	bool activated;
	public bool flashSanityDisplayOnEnd;

	// drop from powerups
	public Transform spawnPowerup;

	void Start()
	{
	}

	void Update()
	{
		// lerp camera to position/look
		PlayerController.main.cameraTransform.localEulerAngles = new Vector3(
			Mathf.LerpAngle(PlayerController.main.cameraTransform.localEulerAngles.x, camAttach.localEulerAngles.x, 45f * Time.deltaTime),
			Mathf.LerpAngle(PlayerController.main.cameraTransform.localEulerAngles.y, camAttach.localEulerAngles.y, 45f * Time.deltaTime),
			Mathf.LerpAngle(PlayerController.main.cameraTransform.localEulerAngles.z, camAttach.localEulerAngles.z, 45f * Time.deltaTime)
		);
	}

	// force locations
	void FixedUpdate()
	{
		currentTime += Time.deltaTime;

		// With the defaults, activation happens at 1.5 s and the end at 3 s. If usageTime were
		// below activationTime, Cancel would deactivate the object first and ActivateItem would
		// never run.
		if(currentTime > usageTime)
		{
            EndUsage();
        }

		if(!activated && currentTime > activationTime)
        {
            activated = true;
            ActivateItem();
        }
	}

	/// <summary>
	/// Virtual so subclasses can add their own effect; the base only spawns spawnPowerup, when one
	/// is set, and starts it.
	/// </summary>
	public virtual void ActivateItem()
	{
		// spawn powerup if needed. particle fx will destroy itslf
		if(spawnPowerup)
		{
			Transform t = Instantiate(spawnPowerup, PlayerController.main.transform.position, Quaternion.identity);
			t.GetComponent<Powerup>().ActivatePowerup();
			// Spawned at the player, so the parent keeps it there as the player moves.
			t.parent = PlayerController.main.transform;
		}
	}

	public float usageTime = 3f;
	private float currentTime;
	public float activationTime = 1.5f;

	public void StartUsage()
	{
		gameObject.SetActive(true);
		// Reset on each use, together with currentTime below, so a reused object replays its full
		// timeline and activates once per use.
		activated = false;
		AudioController.main.PlaySoundOnChannel(playSound, AudioController.Channel.Ui);

		// force camera animate
		PlayerController.main.playerMoveComponent.LockPlayer();
		PlayerController.main.playerLookComponent.LockPlayer();
		PlayerController.main.cameraIsAnimating = true;

		// ui
		UiController.ui.HideGameplayElements(true);

		// usage time reset
		currentTime = 0f;
    }

    private void EndUsage()
    {
        Cancel();
    }

    public void Cancel()
    {
        PlayerController.main.cameraIsAnimating = false;
        PlayerController.main.playerMoveComponent.FreePlayer();
        PlayerController.main.playerLookComponent.FreePlayer();
        UiController.ui.RevealGameplayElements(flashSanityDisplayOnEnd);

        // done playing
        gameObject.SetActive(false);
    }
}
