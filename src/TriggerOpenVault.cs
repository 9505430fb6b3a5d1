using System.Collections;
using UnityEngine;

public class TriggerOpenVault : Trigger
{
	public GameObject[] activateOnStart;
	public Transform mainDoor;
	public Vector3 targetPos;
	public AnimationCurve movementCurve;
	public GameObject[] activateOnExit;
	public AudioSource movementSound;

	private bool lockCalled;

	/// <summary>
	/// Snaps the door to its open position before the coroutine starts, so the first frame of the
	/// sequence already has it out of the frame.
	/// </summary>
	public override void TriggerActivate()
	{
		base.TriggerActivate();
		mainDoor.localPosition = targetPos;
		StartCoroutine(DoorSequenceFull());
	}

	IEnumerator DoorSequenceFull()
	{
		// Player shouldn't be able to hit tutorial while in vault
		PlayerController.main.isEndgame = true;

		for (int i = 0; i < activateOnStart.Length; i++)
		{
			activateOnStart[i].SetActive(true);
		}
		movementSound.Play();
		float timeTick = 0;
		// The door opens over 2.5 seconds; movementCurve maps progress 0..1 to how far it has
		// travelled toward targetPos.
		while (timeTick < 1)
		{
			float mod = movementCurve.Evaluate(timeTick);
			mainDoor.localPosition = Vector3.Lerp(Vector3.zero, targetPos, mod);
			mainDoor.Rotate(Vector3.up * 50 * Time.deltaTime);
			timeTick += Time.deltaTime / 2.5f;
			yield return null;
		}

		// Counts down 90 seconds, one tick per second; calling Lock ends the countdown early and
		// keeps the start objects active.
		int timer = 90;
		while (timer > 0 && !lockCalled)
		{
			timer--;
			UiController.ui.uiVitals.UpdateVaultTimer(timer);
			yield return new WaitForSeconds(1);
		}
		UiController.ui.uiVitals.HideVaultTimer();

		// If the player didn't get the reward fast enough or didn't dispatch the wailer fast enough, take the door away and spawn wailer
		if (!lockCalled)
		{
			for (int i = 0; i < activateOnStart.Length; i++)
			{
				activateOnStart[i].SetActive(false);
			}
			for (int i = 0; i < activateOnExit.Length; i++)
			{
				activateOnExit[i].SetActive(true);
			}
		}

		timeTick = 0;
		movementSound.Play();
		// Closing runs slower than opening, 4 seconds instead of 2.5, turning back the same angle,
		// and always happens whether or not Lock was called.
		while (timeTick < 1)
		{
			float mod = movementCurve.Evaluate(timeTick);
			mainDoor.localPosition = Vector3.Lerp(targetPos, Vector3.zero, mod);
			mainDoor.Rotate(Vector3.up * -50 * 2.5f / 4 * Time.deltaTime);
			timeTick += Time.deltaTime / 4;
			yield return null;
		}

		// A player still inside once the door has closed gets hunted at once at speed 100.
		if (LevelController.main.playerInVault)
		{
			AiController.ai.SetWailerAwareOfPlayer();
			AiController.ai.wailer.overrideSpeed = 100;
		}
	}

	/// <summary>
	/// Called from elsewhere to stop the vault countdown; it only takes effect at the next
	/// one-second tick.
	/// </summary>
	public void Lock()
	{
		lockCalled = true;
	}
}
