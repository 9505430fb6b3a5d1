/*
 * An interactive security camera whose own Interact does nothing. On start it fades its audio in
 * and, if animateCamera is set, loops a turning animation with a sound. SecurityController
 * switches the view to it through UseCamera and StopUsingCamera, and GetCameraState gives a short
 * status label for display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecurityCamera : Interactive
{
    /// <summary>
    /// Hidden in the Inspector but still serialized; when false, GetCameraState reports "DISAB"
    /// whatever state holds.
    /// </summary>
    [SerializeField, HideInInspector] private bool isOn = true;
    public bool useFog = true;
    public float rotateSpeed = 1.0f;
    public GameObject haloRenderer;
    public Camera cam;
    public string cameraName;
    public CameraState state;
    public enum CameraState { Active, Disabled, Broken }
    public bool animateCamera = true;
    public Animation anim;
    public AudioClip soundCameraTurn;

    public override void Interact()
    {
        
    }

    private void Start()
    {
        StartCoroutine(FadeOnSound());
        if (animateCamera)
        {
            StartCoroutine(Turn());
        }
        
    }

    IEnumerator Turn()
    {
        // A random 0.5 to 7.5 s first delay makes cameras in one scene start at different times;
        // each later cycle lasts 7.8 s, and Stop is followed at once by Play on the next pass.
        yield return new WaitForSeconds(Random.Range(0.5f, 7.5f));
        while(true)
        {
            anim.Play();
            audioSource.PlayOneShot(soundCameraTurn);
            yield return new WaitForSeconds(7.8f);
            anim.Stop();
        }
    }

    IEnumerator FadeOnSound()
    {
        float t = 0;
        while(t < 1)
        {
            // Dividing by 0.25 makes the fade last a quarter second, raising volume from 0 to
            // 0.25.
            t += Time.deltaTime / 0.25f;
            audioSource.volume = Mathf.Lerp(0, 0.25f, t);
            yield return null;
        }
        audioSource.volume = 0.25f;
    }

    public void ExitSoundFade()
    {
        StartCoroutine(FadeOffSound());
    }

    /// <summary>
    /// Fades the volume to 0, where it stays.
    /// </summary>
    IEnumerator FadeOffSound()
    {
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / 0.25f;
            audioSource.volume = Mathf.Lerp(0.25f, 0, t);
            yield return null;
        }
        audioSource.volume = 0;
    }

    public void UseCamera()
    {
        cam.enabled = true;
        // The camera's own AudioListener is switched along with it, so sound is heard from its
        // position while it is in use.
        cam.GetComponent<AudioListener>().enabled = true;
    }

    public void StopUsingCamera()
    {
        cam.enabled = false;
        cam.GetComponent<AudioListener>().enabled = false;
    }

    public string GetCameraState()
    {
        if (isOn == false)
            return "DISAB";
        
        switch(state)
        {
            case CameraState.Active:
                return "ACTIVE";
            case CameraState.Broken:
                return "BROKEN";
            case CameraState.Disabled:
                return "DISAB";
        }
        // Reached only for a state value outside the three named cases.
        return "";
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // Yellow editor lines run 3 units along forward and 3 along the camera's left.
        Gizmos.DrawLine(transform.position, transform.position + (transform.forward * 3));
        Gizmos.DrawLine(transform.position, transform.position - (transform.right * 3));
    }
}
