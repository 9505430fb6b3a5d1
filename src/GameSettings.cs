/*
 * Keeps one persistent settings object across scenes, loading graphics, volume, brightness,
 * sensitivity and a 30 fps cap from PlayerPrefs and writing them back. Both load and save apply
 * the quality level and listener volume at once.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour 
{
	public static GameSettings main;

	public int settingGraphics;
	public float settingVolume;
	public float settingBrightness;
	public float settingSensitivity;
	public bool settingFpsCap30;

	public float lookDecelleration = 16f;

	void Awake()
	{
		if(main == null)
		{
			main = this;
		}
		else
		{
			// Any later copy destroys itself and returns before DontDestroyOnLoad, so only the
			// first instance survives.
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
	}

	void Start () 
	{
		LoadSettings();
		Application.targetFrameRate = main.settingFpsCap30 ? 30 : 60;
	}

	public void LoadSettings()
	{
		settingGraphics = PlayerPrefs.GetInt("graphics", 2);
		settingVolume = PlayerPrefs.GetFloat("volume", 1);
		settingBrightness = PlayerPrefs.GetFloat("brightness", 1);
		settingSensitivity = PlayerPrefs.GetFloat("sensitivity", 0.8f);
		// Stored as an int: any nonzero value reads as true, and 0 or a missing key reads as
		// false.
		settingFpsCap30 = PlayerPrefs.GetInt("fpscapto30", 0) == 0 ? false : true;

		QualitySettings.SetQualityLevel(settingGraphics);
		AudioListener.volume = settingVolume;
	}

	public void SaveSettings()
	{
		PlayerPrefs.SetInt("graphics", settingGraphics);
		PlayerPrefs.SetFloat("volume", settingVolume);
		PlayerPrefs.SetFloat("brightness", settingBrightness);
		PlayerPrefs.SetFloat("sensitivity", settingSensitivity);
		PlayerPrefs.SetInt("fpscapto30", (settingFpsCap30 ? 1 : 0));

		PlayerPrefs.Save();

		QualitySettings.SetQualityLevel(settingGraphics);
		AudioListener.volume = settingVolume;

		if(PlayerController.main)
		{
			// The flare layer stays on only at quality levels above 1, so levels 0 and 1 turn
			// flares off; this is skipped when no player exists.
			PlayerController.main.cameraTransform.GetComponent<FlareLayer>().enabled = (QualitySettings.GetQualityLevel() > 1);
		}
	}
}
