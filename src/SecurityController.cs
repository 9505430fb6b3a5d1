/*
 * Switches the player's view between security cameras and back, toggling the player camera, the
 * audio listeners and fog, and maps world positions onto a 2D map between two marker transforms.
 */
using UnityEngine;

public class SecurityController : MonoBehaviour
{
    public static SecurityController main;
    public Transform mapMarkerUpper;
    public Transform mapMarkerLower;
    public Sprite mapGraphic;
    public SecurityCamera[] cameras;
    private int currentCamera = -1;

    private Camera usingCamera;

    private void Awake()
    {
        main = this;
    }

    public Camera GetCurrentCamera()
    {
        return usingCamera;
    }

    public void SetCamera(int index)
    {
        PlayerController.main.SetAvatarActive(true);
        // The player camera's listener goes off first, so only the chosen camera's listener stays
        // on; the previous camera, if any, is switched off before the new one starts.
        PlayerController.main.cameraTransform.GetComponent<AudioListener>().enabled = false;
        if(currentCamera != -1)
        {
            cameras[currentCamera].StopUsingCamera();
        }
        currentCamera = index;
        cameras[index].UseCamera();
        PlayerController.main.cameraTransform.gameObject.SetActive(false);
        usingCamera = cameras[index].cam;
        RenderSettings.fog = cameras[index].useFog;
    }

    public void ExitSecurity()
    {
        PlayerController.main.SetAvatarActive(false);
        PlayerController.main.cameraTransform.GetComponent<AudioListener>().enabled = true;
        // currentCamera keeps its index after exit, and fog is set on rather than restored to its
        // earlier value.
        if(currentCamera != -1)
        {
            cameras[currentCamera].StopUsingCamera();
        }
        PlayerController.main.cameraTransform.gameObject.SetActive(true);
        RenderSettings.fog = true;
    }

    public Vector2 GetMapPosition(Vector3 sampleVector)
    {
        Vector3 mapSize = mapMarkerUpper.position - mapMarkerLower.position;
        // Gives x and z as fractions of the marker span: lower (0,0,0), upper (100,0,50) and a
        // sample at x 25, z 40 give (0.25, 0.8); points beyond the markers fall outside 0 to 1.
        float mapX = (sampleVector.x - mapMarkerLower.position.x) / mapSize.x;
        float mapY = (sampleVector.z - mapMarkerLower.position.z) / mapSize.z;
        return new Vector2(mapX, mapY);
    }

}
