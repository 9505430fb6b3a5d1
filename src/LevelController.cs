/*
 * Holds per-scene settings and audio fades for the current level. Unlike the other singletons,
 * Awake always overwrites main, so the most recently woken level controller wins. Start pushes the
 * level's dream flag and camera clipping mode onto the player, then captures each fade source's
 * volume, mutes it and fades it back in. ExitAudioFade later fades the same sources down to
 * silence, along with every security camera's own fade. Both fades lerp over about one second
 * using the volumes captured in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelController : MonoBehaviour
{
    public static LevelController main;

    public Transform[] spawnPoints;
    public string levelName;
    public int useScrapbookIndex;

    public bool useDreamFx;
    public AudioSource[] fadeSources;
    /// <summary>
    /// Filled in Start with each fade source's starting volume, matched index for index; both fade
    /// coroutines read it.
    /// </summary>
    public float[] fadeSourcesTarget;

    public float cameraOverrideClipping;
    public bool ignoreSettingSkybox;

    public bool isVaultLevel;
    public bool playerInVault;

    /// <summary>
    /// Ignored on levels not flagged as vaults.
    /// </summary>
    public void SetPlayerInVault(bool setTo)
    {
        if (isVaultLevel == false)
        {
            return;
        }

        playerInVault = setTo;
    }

    public void Start()
    {
        PlayerController.main.useDreamFx = useDreamFx;

        // A non-zero override picks the garden clipping mode, or the cave mode when
        // ignoreSettingSkybox is set; zero restores the camera's default.
        if (cameraOverrideClipping != 0f)
        {
            if (ignoreSettingSkybox == false)
            {
                PlayerController.main.cameraTransform.GetComponent<CameraClip>().SetGardenOverride(cameraOverrideClipping);
            } 
            else
            {
                PlayerController.main.cameraTransform.GetComponent<CameraClip>().SetCaveOverride(cameraOverrideClipping);
            }
        } 
        else
        {
            PlayerController.main.cameraTransform.GetComponent<CameraClip>().SetDefault();
        }

        // With no fade sources there is nothing to capture or fade, so Start ends here.
        if (fadeSources.Length == 0)
        {
            return;
        }

        if (fadeSources != null && fadeSources.Length > 0)
        {
            fadeSourcesTarget = new float[fadeSources.Length];
            for (int i = 0; i < fadeSources.Length; i++)
            {
                if (fadeSources[i] != null)
                {
                    fadeSourcesTarget[i] = fadeSources[i].volume;
                    // Muted here so the first frame starts silent before FadeAudioOn raises it.
                    fadeSources[i].volume = 0f;
                }
            }
            StartCoroutine(FadeAudioOn());
        }
    }

    IEnumerator FadeAudioOn()
    {
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime;

            for (int i = 0; i < fadeSources.Length; i++)
            {
                if (fadeSources[i] != null)
                {
                    fadeSources[i].volume = Mathf.Lerp(0f, fadeSourcesTarget[i], t);
                }
            }
            yield return null;
        }
    }

    public void ExitAudioFade()
    {
        foreach (SecurityCamera c in SecurityController.main.cameras)
        {
            c.ExitSoundFade();
        }


        StartCoroutine(FadeAudioOff());
    }

    /// <summary>
    /// Lerps from the captured volumes down to 0. Mathf.Lerp clamps t, so the final frame lands at
    /// silence.
    /// </summary>
    IEnumerator FadeAudioOff()
    {
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime;

            for (int i = 0; i < fadeSources.Length; i++)
            {
                if (fadeSources[i] != null)
                {
                    fadeSources[i].volume = Mathf.Lerp(fadeSourcesTarget[i], 0f, t);
                }
            }
            yield return null;
        }
    }

    void Awake()
    {
        main = this;
    }

    /// <summary>
    /// In the editor, marks each spawn point with a large sphere and a row of four small ones along
    /// its forward axis to show which way it faces.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        foreach (Transform spawnPoint in spawnPoints)
        {
            Gizmos.DrawSphere(spawnPoint.position, 0.25f);

            Gizmos.DrawSphere(spawnPoint.position + (spawnPoint.forward * 0.1f), 0.1f);
            Gizmos.DrawSphere(spawnPoint.position + (spawnPoint.forward * 0.2f), 0.1f);
            Gizmos.DrawSphere(spawnPoint.position + (spawnPoint.forward * 0.3f), 0.1f);
            Gizmos.DrawSphere(spawnPoint.position + (spawnPoint.forward * 0.4f), 0.1f);
        }
    }
}
