/*
 * Drives the security tablet UI, which shows a camera picker, a map, and blips for the player, the
 * current camera and the wailer. ToggleSecurity(true) starts the ActivateSecurity coroutine: it
 * plays the tablet reveal, shows the panel, fills the camera buttons from SecurityController, then
 * selects camera 0 through the same path a button click uses. SecurityButtonClicked switches the
 * camera in SecurityController and updates the highlight, the camera blip and the label.
 * FixedUpdate keeps the camera blip turned to match the camera's yaw, and moves or hides the
 * wailer blips. Every map blip is placed with GetConvertedMapPosition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiSecurityTablet : MonoBehaviour
{

    public GameObject uiSecurityTablet;
    public Button[] uiCameraButtons;
    public Text[] uiCameraNames;
    public Text uiCurrentCameraName;
    public Sprite buttonBase, buttonSelected;
    public Image uiSecurityMap, uiSecurityBlipPlayer, uiSecurityBlipCurrentCamera, uiSecurityWailerPosition, uiSecurityWailerTarget;
    /// <summary>
    /// True only while the 0.65 s reveal in ActivateSecurity is running, before the panel appears.
    /// </summary>
    public bool isTogglingSecurity = false;





    /// <summary>
    /// SecurityButtonClicked(0) requires at least one entry in uiCameraButtons, uiCameraNames and
    /// SecurityController cameras. The player blip is placed once here and is not moved again while
    /// the tablet stays open.
    /// </summary>
    IEnumerator ActivateSecurity()
    {
        isTogglingSecurity = true;
        PlayerController.main.playerCombatComponent.SetTabletRevealed(true);
        yield return new WaitForSeconds(.65f);
        PlayerController.main.playerCombatComponent.SetTabletRevealed(false);
        uiSecurityTablet.SetActive(true);
        SetSecurityZone();
        SecurityButtonClicked(0);
        isTogglingSecurity = false;

        uiSecurityMap.sprite = SecurityController.main.mapGraphic;
        uiSecurityBlipPlayer.rectTransform.anchoredPosition = GetConvertedMapPosition(PlayerController.main.transform.position);
        uiSecurityBlipCurrentCamera.rectTransform.anchoredPosition = GetConvertedMapPosition(SecurityController.main.GetCurrentCamera().transform.position);
    }

    /// <summary>
    /// Scales the map position by 100, subtracts it from (100, 100), then flips y for UI space. For
    /// example, a map position of (0.5, 0.25) gives (50, 75), then (50, -75).
    /// </summary>
    Vector2 GetConvertedMapPosition(Vector3 worldPosition)
    {
        var pos = new Vector2(100, 100) - SecurityController.main.GetMapPosition(worldPosition) * 100;
        pos.y = -pos.y;
        return pos;
    }
    /// <summary>
    /// Closing takes effect at once and does not stop a reveal coroutine that is still running.
    /// </summary>
    public void ToggleSecurity(bool setTo)
    {
        if (setTo)
        {
            StartCoroutine(ActivateSecurity());
            return;

        }

        uiSecurityTablet.SetActive(false);
        SecurityController.main.ExitSecurity();
    }

    /// <summary>
    /// uiCameraNames must be at least as long as uiCameraButtons. With 6 buttons and 4 cameras,
    /// buttons 4 and 5 are hidden and their names are blanked.
    /// </summary>
    public void SetSecurityZone()
    {
        for (int i = 0; i < uiCameraButtons.Length; i++)
        {
            bool hasCamera = (i < SecurityController.main.cameras.Length);
            uiCameraButtons[i].gameObject.SetActive(hasCamera);
            uiCameraNames[i].text = hasCamera ? SecurityController.main.cameras[i].cameraName : "";

        }
    }

    public GameObject glitchFx;

    /// <summary>
    /// The glitch overlay stays visible for exactly one frame.
    /// </summary>
    IEnumerator GlitchFxFlash()
    {
        glitchFx.SetActive(true);
        yield return null;
        glitchFx.SetActive(false);
    }

    // ------- tracking blips
    public bool trackWailer;

    void FixedUpdate()
    {

        // move blip
        if (!uiSecurityBlipCurrentCamera || !SecurityController.main.GetCurrentCamera()) return;
        // The yaw is negated so the blip turns on the map in the same direction the camera turns
        // in the world.
        uiSecurityBlipCurrentCamera.rectTransform.eulerAngles = new Vector3(0, 0, -SecurityController.main.GetCurrentCamera().transform.eulerAngles.y);



        // The wailer blips show its current position and its NavMeshAgent destination. SetActive
        // is called only when the visibility actually changes.
        if (trackWailer && AiController.ai.wailer.gameObject.activeSelf)
        {
            if (!uiSecurityWailerPosition.gameObject.activeSelf) uiSecurityWailerPosition.gameObject.SetActive(true);
            if (!uiSecurityWailerTarget.gameObject.activeSelf) uiSecurityWailerTarget.gameObject.SetActive(true);
            uiSecurityWailerPosition.rectTransform.anchoredPosition = GetConvertedMapPosition(AiController.ai.wailer.transform.position);
            uiSecurityWailerTarget.rectTransform.anchoredPosition = GetConvertedMapPosition(AiController.ai.wailer.agent.destination);
        }
        else
        {
            if (uiSecurityWailerPosition.gameObject.activeSelf) uiSecurityWailerPosition.gameObject.SetActive(false);
            if (uiSecurityWailerTarget.gameObject.activeSelf) uiSecurityWailerTarget.gameObject.SetActive(false);
        }


    }



    public AudioClip soundChangeCamera;



    public void SecurityButtonClicked(int index)
    {
        // Every button is reset to the base look first, so only the chosen index stays
        // highlighted.
        for (int i = 0; i < uiCameraButtons.Length; i++)
        {

            uiCameraButtons[i].GetComponent<Image>().sprite = buttonBase;
            uiCameraNames[i].color = Color.white;
        }
        uiCameraButtons[index].GetComponent<Image>().sprite = buttonSelected;
        uiCameraNames[index].color = Color.black;

        AudioController.main.PlaySoundOnChannel(soundChangeCamera, AudioController.Channel.Ui);

        StartCoroutine(GlitchFxFlash());
        // SetCamera must run before the blip and label are updated, because both read the newly
        // selected camera.
        SecurityController.main.SetCamera(index);
        uiSecurityBlipCurrentCamera.rectTransform.anchoredPosition = GetConvertedMapPosition(SecurityController.main.GetCurrentCamera().transform.position);
        uiCurrentCameraName.text = SecurityController.main.cameras[index].cameraName + " - " + SecurityController.main.cameras[index].GetCameraState();
    }
}
