/*
 * Plays a level-exit transition each time the object is enabled: the camera slides 6 units forward
 * over 3 seconds and the loading screen shows. After one more frame the player controller
 * finalizes the level load, and the object then disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransitionEffect : MonoBehaviour
{
    public Transform cameraTransform;
    private void OnEnable()
    {
        ActivateEffect();
    }

    public virtual void ActivateEffect()
    {
        // Reset so a re-enabled transition starts from the beginning.
        cameraTransform.localPosition = Vector3.zero;
        StartCoroutine(CameraMove());
    }

    public virtual IEnumerator CameraMove()
    {
        float t = 0;
        while (t < 1)
        {
            cameraTransform.localPosition = Vector3.Lerp(Vector3.zero, Vector3.forward * 6.0f, t);
            t += Time.deltaTime / 3.0f;
            yield return null;
        }
        UiController.ui.uiLoading.SetActive(true);
        yield return null;
        PlayerController.main.FinalizeLoadLevel();
        gameObject.SetActive(false);
        yield break;
    }
}
