using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiFadeOutTimed : MonoBehaviour
{
    public Image element;

    public float fadeOutTime = 5f;

    /// <summary>
    /// Runs again on every enable, so reactivating the object shows it again and replays the wait
    /// and fade.
    /// </summary>
    private void OnEnable()
    {
        element.CrossFadeAlpha(1f, 0f, true);
        StartCoroutine(FadeAway());
    }    

    IEnumerator FadeAway()
    {
        yield return new WaitForSeconds(fadeOutTime);

        element.CrossFadeAlpha(0f, 2.5f, true);

        // Waits a little past the 2.5 second fade before disabling. The fade ignores time scale
        // but these waits do not.
        yield return new WaitForSeconds(3f);

        gameObject.SetActive(false);
    }
}
