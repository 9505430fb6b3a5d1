/*
 * Plays a scripted sequence of subtitled voice lines once the scene starts. After startDelay, each
 * chunk's text stays on screen for the length of its clip. The text is then cleared for that
 * chunk's postDelay before the next chunk shows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CutsceneDialogue : MonoBehaviour {

    [System.Serializable]
    public class CutsceneDialogueChunk
    {
        public string text;
        public AudioClip dialogueSound;
        public float postDelay;
    }

    public CutsceneDialogueChunk[] chunks;
    public float startDelay;
    public AudioSource speakSource;
    public Text uiText;

    private void Start ()
    {
        // Clears any placeholder text before the startDelay wait begins.
        uiText.text = "";
        StartSpeakLoop();
    }

    public void StartSpeakLoop()
    {
        StartCoroutine(SpeakLoop());
    }

    IEnumerator SpeakLoop ()
    {
        yield return new WaitForSeconds(startDelay);
        foreach(CutsceneDialogueChunk c in chunks)
        {
            uiText.text = c.text;
            speakSource.PlayOneShot(c.dialogueSound);
            // Every chunk needs a clip, because its length sets how long the text stays up.
            yield return new WaitForSeconds(c.dialogueSound.length);
            uiText.text = "";
            yield return new WaitForSeconds(c.postDelay);
        }
    }
	
}
