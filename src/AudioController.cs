/*
 * Owns the game's music and UI audio channels and runs volume fades across the scene's
 * AudioSources. The first instance becomes the static main in Awake, and music fades in from
 * silence when it starts. Callers use SetMusic to pick and restart a tense track,
 * PlaySoundOnChannel or StingMusicOff for one-shots, and FadeOutAll or FadeInAllSources for
 * scene-wide fades. Fades run as coroutines driven by Time.deltaTime, so each takes about one
 * second between full volume and silence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to wake; later instances leave it pointing at the first.
    /// </summary>
    public static AudioController main;
    public AudioClip pagesEndingSound;

    public AudioSource channelUi;
    public AudioSource channelMusic;

    public AudioClip musicClip_Tense1;
    public AudioClip musicClip_Tense2;
    public AudioClip musicClip_Tense3;

    void Awake()
    {
        if (main == null)
        {
            main = this;
        }
    }

	void Start()
	{
        StartCoroutine(FadeMusicIn());
    }

    /// <summary>
    /// Ramps music volume linearly from 0 to 1 over about one second. The last value assigned
    /// inside the loop is still below 1, so the final line snaps it to exactly 1.
    /// </summary>
    IEnumerator FadeMusicIn()
    {
        channelMusic.volume = 0f;
        float t = 0f;
        while (t < 1f)
        {
            channelMusic.volume = t;
            t += Time.deltaTime;
            yield return null;
        }
        channelMusic.volume = 1f;
    }

    public enum Channel
    {
        Undefined = 0,
        Ui = 1
    }

    /// <summary>
    /// Cuts the music at once rather than fading it, then plays the ending sting on the UI channel
    /// so the sting is not silenced with the music.
    /// </summary>
    public void StingMusicOff()
    {
        channelMusic.volume = 0f;
        channelUi.PlayOneShot(pagesEndingSound);
    }

    /// <summary>
    /// Only Channel.Ui plays anything; Undefined or any other value is ignored.
    /// </summary>
    public void PlaySoundOnChannel(AudioClip clip, Channel channel)
    {
        if (channel == Channel.Ui)
        {
            channelUi.PlayOneShot(clip);
        }
    }

    public void FadeOutAll()
    {
        StartCoroutine(FadeAll());
    }

    /// <summary>
    /// Takes one snapshot of the scene's sources, so sources created later are not faded. Each
    /// frame lowers every surviving source by deltaTime, so a source at volume 1 reaches 0 in about
    /// a second. The loop has no exit of its own.
    /// </summary>
    IEnumerator FadeAll()
    {
        AudioSource[] allSources = FindObjectsOfType<AudioSource>();
        while (true)
        {
            foreach (AudioSource source in allSources)
            {
                // Unity's bool check skips sources destroyed since the snapshot.
                if(source)
                {
                    source.volume -= Time.deltaTime;
                }
            }
            yield return null;
        }
    }

    public void FadeInAllSources()
    {
        StartCoroutine(FadeInAll());
    }

    /// <summary>
    /// Needs LevelController.main to exist, because the filter reads its fadeSources. The music and
    /// UI channels keep their volume: their target stays 0 and every loop skips them. Each other
    /// source is muted, then raised with Mathf.Lerp, which clamps t. After about one second each
    /// source is back at the volume it had when the coroutine began.
    /// </summary>
    IEnumerator FadeInAll()
    {
        // The level's own fade sources are its LevelController's to fade in.
        AudioSource[] allSources = System.Array.FindAll(FindObjectsOfType<AudioSource>(), s => System.Array.IndexOf(LevelController.main.fadeSources, s) < 0);
        float t = 0f;
        float[] allSourcesTarget = new float[allSources.Length];

        for (int i = 0; i < allSources.Length; i++)
        {
            if (allSources[i] != channelMusic && allSources[i] != channelUi)
            {
                allSourcesTarget[i] = allSources[i].volume;
                allSources[i].volume = 0f;
            }
        }

        while (t < 1f)
        {
            t += Time.deltaTime;

            for (int i = 0; i < allSources.Length; i++)
            {

                if (allSources[i] != null && allSources[i] != channelMusic && allSources[i] != channelUi)
                {
                    allSources[i].volume = Mathf.Lerp(0f, allSourcesTarget[i], t);
                }
            }
            yield return null;
        }

        // Writes each captured volume back once more, so every source finishes exactly at its
        // starting level.
        for (int i = 0; i < allSources.Length; i++)
        {

            if (allSources[i] != null && allSources[i] != channelMusic && allSources[i] != channelUi)
            {
                allSources[i].volume = allSourcesTarget[i];
            }
        }
    }

    /// <summary>
    /// Values 1 to 3 swap in the matching tense clip. Any other value keeps the current clip, and
    /// Play restarts whatever clip is set.
    /// </summary>
    public void SetMusic(int level)
    {
        switch (level)
        {
            case 1:
                channelMusic.clip = musicClip_Tense1;
                break;

            case 2:
                channelMusic.clip = musicClip_Tense2;
                break;

            case 3:
                channelMusic.clip = musicClip_Tense3;
                break;
        }

        channelMusic.Play();
    }

}
