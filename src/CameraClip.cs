/*
 * Sets this object's camera to a short-range default with a solid clipColour background, or to
 * area overrides that change only the far clip plane; the garden override also switches the
 * background to the skybox.
 */
using UnityEngine;

public class CameraClip : MonoBehaviour
{
	Camera cam;

	public Color clipColour;

	public float defaultClip = 20f;
	public bool defaultUseSolid = true;

	void Awake () 
	{
		cam = GetComponent<Camera>();
	}

	public void SetDefault()
	{
		cam.backgroundColor = clipColour;
		cam.farClipPlane = defaultClip;
		cam.clearFlags = CameraClearFlags.SolidColor;
	}

	public void SetGardenOverride(float amount)
	{
		cam.farClipPlane = amount;
		cam.clearFlags = CameraClearFlags.Skybox;
	}

	public void SetCaveOverride(float amount)
	{
		// Clear flags are left as they are, so after SetDefault the background stays the solid
		// clip colour.
		cam.farClipPlane = amount;
	}
}
