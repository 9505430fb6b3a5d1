/*
 * Runs an in-game cutscene for as long as this object is enabled. On enable it locks the player,
 * hides the UI and the wailer and takes over the camera. Each physics step it eases the player
 * camera toward cameraTransform. On disable it moves the player under where the camera ended,
 * returns control, UI and wailer, and resets the camera.
 */
using UnityEngine;

public class CutsceneIngame : MonoBehaviour 
{
	public Transform cameraTransform;

	void OnEnable()
	{
		// stop movement/look
		PlayerController.main.playerMoveComponent.LockPlayer();
		PlayerController.main.playerLookComponent.LockPlayer();

		// hide UI
		UiController.ui.HideGameplayElements(true);

		// hide wailer
		AiController.ai.wailer.gameObject.SetActive(false);

		// foce cam pos
		PlayerController.main.cameraIsAnimating = true;
	}

	/// <summary>
	/// Each step closes 15 × deltaTime of the remaining gap, e.g. 0.3 at 0.02 s steps, so the
	/// camera slows as it nears the target.
	/// </summary>
	void FixedUpdate()
	{
		// lerp camera to position/look
		PlayerController.main.cameraTransform.position = Vector3.Lerp(
			PlayerController.main.cameraTransform.position, cameraTransform.position, 15f * Time.deltaTime);

		// LerpAngle takes the short way round per axis, so going from 350 to 10 degrees turns 20
		// degrees, not 340.
		PlayerController.main.cameraTransform.eulerAngles = new Vector3(
			Mathf.LerpAngle(PlayerController.main.cameraTransform.eulerAngles.x, cameraTransform.eulerAngles.x, 15f * Time.deltaTime),
			Mathf.LerpAngle(PlayerController.main.cameraTransform.eulerAngles.y, cameraTransform.eulerAngles.y, 15f * Time.deltaTime),
			Mathf.LerpAngle(PlayerController.main.cameraTransform.eulerAngles.z, cameraTransform.eulerAngles.z, 15f * Time.deltaTime)
		);
	}

	void OnDisable()
	{
		// snap player to camera position
		PlayerController.main.GetComponent<CharacterController>().enabled = false; // disable character controller
		// Only x and z come from the camera and the player's own height is kept. The
		// CharacterController is off around this write because an enabled one can overwrite a
		// directly set position.
		PlayerController.main.transform.position = new Vector3(PlayerController.main.cameraTransform.position.x, PlayerController.main.transform.position.y,
			PlayerController.main.cameraTransform.position.z); // set position
		PlayerController.main.GetComponent<CharacterController>().enabled = true; // enable again

		// resume full control
        PlayerController.main.playerMoveComponent.FreePlayer();
        PlayerController.main.playerLookComponent.FreePlayer();

		// show up UI
		UiController.ui.RevealGameplayElements(false);

		// enable wailer if it exists
		if(AiController.ai)
		{
			// Both null checks let this run when the AI controller or its wailer no longer exists,
			// which OnEnable does not allow for.
			if(AiController.ai.wailer)
			{
				AiController.ai.wailer.gameObject.SetActive(true);
			}
		}

		// stop forcing camera
		PlayerController.main.cameraIsAnimating = false;
		// Position is reset in local space to the parent's origin, while rotation is reset in
		// world space.
		PlayerController.main.cameraTransform.localPosition = Vector3.zero;
		PlayerController.main.cameraTransform.eulerAngles = Vector3.zero;
	}
}
