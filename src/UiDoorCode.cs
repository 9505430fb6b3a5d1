/*
 * Runs a four-digit keypad for a door. CodeRequested stores the target digits and the callback,
 * then shows the pad, and ButtonPressed fills the digits from left to right. The fourth press
 * checks the entry: a match unlocks and opens the callback's door, completes it, and closes the
 * pad through UiController.DoorCodeEnd, which calls EndUse. A miss plays the fail sound and
 * restarts entry at the first digit, so entering 1235 against 1234 shows "0000" again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiDoorCode : MonoBehaviour
{
	public Text uiDoorCode;
	public AudioSource audioSource;
	public AudioClip soundPressButton;
	public AudioClip soundSuccess;
	public AudioClip soundFailed;

	public int[] requiredCode;
	public DoorCode callbackOnSuccess;

	public int[] currentCode;
	/// <summary>
	/// Index, from 0 to 3, of the next digit to be entered.
	/// </summary>
	int currentSegment;

	public void CodeRequested(int n1, int n2, int n3, int n4, DoorCode callback)
	{
		callbackOnSuccess = callback;
		requiredCode = new int[] { n1, n2, n3, n4 };
		currentCode = new int[4];
		gameObject.SetActive(true);
	}

	public void EndUse()
	{
		currentSegment = 0;
		uiDoorCode.text = "0000";
		requiredCode = new int[4];
		currentCode = new int[4];
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The fourth press plays only the success or fail sound, not the button sound.
	/// </summary>
	public void ButtonPressed(int n)
	{ 
		currentCode[currentSegment] = n;
		UpdateKeypad();

		if (currentSegment == 3)
		{
			EndSequence();
		}
		else
		{ 
			audioSource.PlayOneShot(soundPressButton);
			currentSegment++;
		}
	}

	 void UpdateKeypad()
	{
		uiDoorCode.text = currentCode[0].ToString() + currentCode[1].ToString() + currentCode[2].ToString() + currentCode[3].ToString();
	}

	void EndSequence()
	{
		currentSegment = 0;

		// Success
		if (requiredCode[0] == currentCode[0] && requiredCode[1] == currentCode[1] && requiredCode[2] == currentCode[2] && requiredCode[3] == currentCode[3])
		{
			callbackOnSuccess.useDoor.UnlockAndOpen();
			callbackOnSuccess.Complete();
			audioSource.PlayOneShot(soundSuccess);
			UiController.ui.DoorCodeEnd();
		}
		else
		{
			audioSource.PlayOneShot(soundFailed);
			uiDoorCode.text = "0000";
		}
		currentCode = new int[4];
	}
}
