using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiRadio : MonoBehaviour
{
	public Text textDialogueDisplay;
	public GameObject textShadow;

	bool radioInUse;
	bool radioIgnoreCalled;
	public AudioClip radioActivateClip;
	public AudioClip radioDeactivateClip;
	public AudioSource radioSource;
	public AudioSource radioTalkSource;

	[System.Serializable]
	public class DialogueChunk
	{
		public string description;
		public string[] dialogues;
		public AudioClip[] dialogueSound;
		public float delayBetweenTalks;
		public float startDelayBeforeSwitchOn;
		public float startDelay;
		public float endDelay;
	}

	public DialogueChunk[] chunks;
    public TriggerRadioTalk useCallback;

	int current;

	private void Start()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
		OnSceneLoaded(SceneManager.GetActiveScene(), LoadSceneMode.Single);
	}

	private void OnDestroy()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		// Every load of the scene with build index 2 starts chunk 24 one second after loading.
		if (scene.buildIndex == 2)
		{
			StartCoroutine(FirstChat());
		}
	}

	IEnumerator FirstChat()
	{
		yield return new WaitForSeconds(1f);
		Talk(24, null);
	}

	public void Talk(int index, TriggerRadioTalk callback = null)
	{
		// A new talk cuts off the one still playing, which still fires that talk's callback so its
		// rewards are not lost.
		if (radioInUse)
		{
			InterruptRadio();
		}
        useCallback = callback;
		StartCoroutine(RadioTalk(chunks[index]));
	}

	void InterruptRadio()
	{
		radioSource.volume = 0;
		radioTalkSource.Stop();
		// Tells the running coroutine to stop at its next check; that coroutine then clears the
		// flag instead of running its ending.
		radioIgnoreCalled = true;

        if (useCallback)
        {
            useCallback.RadioCallbackEnded();
            useCallback = null;
        }
	}

	IEnumerator RadioTalk(DialogueChunk chunk)
	{
		// Waits at least one frame, and until an interrupted coroutine has seen the flag and cleared
		// it, before this talk starts.
		do { yield return null; } while (radioIgnoreCalled);
		yield return new WaitForSeconds(chunk.startDelayBeforeSwitchOn);

		// No radio sounds in the tutorial
		if (!string.IsNullOrEmpty(LevelController.main.levelName))
		{
			radioSource.volume = 1;
			radioSource.PlayOneShot(radioActivateClip);
		}
		textDialogueDisplay.text = "";
		textDialogueDisplay.gameObject.SetActive(true);
		textShadow.SetActive(true);
		yield return new WaitForSeconds(chunk.startDelay);

		// Set only after the start delays, so a talk requested during those delays does not
		// interrupt this one.
		radioInUse = true;
		

		current = 0;
		while (current < chunk.dialogues.Length && !radioIgnoreCalled)
		{
			radioTalkSource.PlayOneShot(chunk.dialogueSound[current]);
			textDialogueDisplay.text = chunk.dialogues[current];
			// Each line stays on screen for its clip length plus delayBetweenTalks; a 3 second
			// clip with a 0.5 delay holds 3.5 seconds.
			float timeTick = chunk.dialogueSound[current].length + chunk.delayBetweenTalks;
			while (timeTick > 0 && !radioIgnoreCalled)
			{
				timeTick -= Time.deltaTime;
				yield return null;
			}

			current++;
		}
		if (!radioIgnoreCalled)
		{
			yield return new WaitForSeconds(chunk.endDelay);
			textDialogueDisplay.gameObject.SetActive(false);
			textShadow.SetActive(false);

			// No radio sounds in the tutorial
			if (!string.IsNullOrEmpty(LevelController.main.levelName))
			{
				radioSource.PlayOneShot(radioDeactivateClip);
			}

			yield return new WaitForSeconds(0.2f);
		}
		// A talk asked for during the ending interrupts it too, so this one's callback is not
		// given to the new talk.
		if (!radioIgnoreCalled)
		{
			radioInUse = false;
			// The volume is dropped 0.2 seconds after the switch-off clip starts.
			radioSource.volume = 0;
            if (useCallback)
            {
                useCallback.RadioCallbackEnded();
                useCallback = null;
            }
		}
		else
		{
			radioIgnoreCalled = false;
		}
	}
}
