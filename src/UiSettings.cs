/*
 * Drives the in-game settings panel. Opening it pauses time, locks the player's look, reloads
 * stored settings and closes the inventory and security panels if they are up. Closing it frees
 * the player, saves settings and resumes time. The slider callbacks write each value straight into
 * GameSettings.main and refresh the labels. The FPS button switches the target frame rate between
 * 30 and 60 and saves at once. It relies on the UiController.ui, PlayerController.main and
 * GameSettings.main instances.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class UiSettings : MonoBehaviour {

    [Header("Settings")]
    public bool settingsUp;
    public GameObject uiSettingsPanel;
    public Slider sliderGraphics;
    public Slider sliderVolume;
    public Slider sliderBrightness;
    public Slider sliderSensitivity;
    public Text sliderValueGraphics;
    public Text sliderValueVolume;
    public Text sliderValueBrightness;
    public Text sliderValueSensitivity;
    public Text buttonFps;

    /// <summary>
    /// The controls are shown only while the panel is hidden. LoadValues runs after the load or
    /// save branch, so on opening the sliders show the values just loaded.
    /// </summary>
    public void ToggleSettings() {
        UiController.ui.ClickSound();
        settingsUp = !settingsUp;
        uiSettingsPanel.SetActive(settingsUp);
        UiController.ui.uiControls.SetActive(!settingsUp);

        if (settingsUp) {
            PlayerController.main.playerLookComponent.LockPlayer();
            GameSettings.main.LoadSettings();
            // A time scale of 0 stops time-scaled game updates while the panel is open, and the
            // else branch restores it to 1.
            Time.timeScale = 0;

            if (UiController.ui.inventoryUp) {
                UiController.ui.ToggleInventory(false);
            }

            if (UiController.ui.securityUp) {
                UiController.ui.ToggleSecurity();
            }
        }else {
            PlayerController.main.playerLookComponent.FreePlayer();
            GameSettings.main.SaveSettings();
            Time.timeScale = 1;
        }

        // Setting a slider's value can fire its onValueChanged event, so any UpdateValue_ handler
        // wired to that slider also runs here.
        LoadValues();
        UpdateSettingsText();
    }

    public void LoadValues() {
        sliderGraphics.value = GameSettings.main.settingGraphics;
        sliderVolume.value = GameSettings.main.settingVolume;
        sliderBrightness.value = GameSettings.main.settingBrightness;
        sliderSensitivity.value = GameSettings.main.settingSensitivity;
    }

    public void UpdateValue_Graphics(float value) {
        // The cast truncates, so a slider value of 2.7 becomes 2. UpdateSettingsText labels only 0
        // to 3, and any other value leaves the label unchanged.
        GameSettings.main.settingGraphics = (int)value;
        UpdateSettingsText();
    }

    public void UpdateValue_Volume(float value) {
        GameSettings.main.settingVolume = value;
        UpdateSettingsText();
    }

    public void UpdateValue_Brightness(float value) {
        GameSettings.main.settingBrightness = value;
        UpdateSettingsText();
    }

    public void UpdateValue_Sensitivity(float value) {
        GameSettings.main.settingSensitivity = value;
        UpdateSettingsText();
    }

    public void UpdateValue_ToggleFps() {
        GameSettings.main.settingFpsCap30 = !GameSettings.main.settingFpsCap30;

        if (GameSettings.main.settingFpsCap30) {
            Application.targetFrameRate = 30;
        }else {
            Application.targetFrameRate = 60;
        }

        if (GameSettings.main.settingFpsCap30) {
            buttonFps.text = "FPS Cap: 30";
        }else {
            buttonFps.text = "FPS Cap: 60";
        }

        // Saves immediately instead of waiting for the panel to close.
        GameSettings.main.SaveSettings();
    }

    /// <summary>
    /// Only syncs the button label with the stored flag; Application.targetFrameRate is not set
    /// here.
    /// </summary>
    void Start() {
        if (GameSettings.main.settingFpsCap30) {
            buttonFps.text = "FPS Cap: 30";
        }else {
            buttonFps.text = "FPS Cap: 60";
        }
    }

    public void UpdateSettingsText() {
        switch (GameSettings.main.settingGraphics) {
            case 0:
                sliderValueGraphics.text = "Low";
                break;
            case 1:
                sliderValueGraphics.text = "Medium";
                break;
            case 2:
                sliderValueGraphics.text = "High";
                break;
            case 3:
                sliderValueGraphics.text = "ULTRA";
                break;
        }

        sliderValueBrightness.text = GameSettings.main.settingBrightness.ToString();
        // "F2" gives two decimals, so a sensitivity of 1.5 shows as "1.50". No volume label is
        // updated.
        sliderValueSensitivity.text = GameSettings.main.settingSensitivity.ToString("F2");
    }

    /// <summary>
    /// Same as LoadValues except for the volume slider.
    /// </summary>
    public void SetSliders () {
        sliderGraphics.value = GameSettings.main.settingGraphics;
        sliderBrightness.value = GameSettings.main.settingBrightness;
        sliderSensitivity.value = GameSettings.main.settingSensitivity;
    }

    public void GotoMainMenu () {
        // Loads by build index 17, not by scene name.
        SceneManager.LoadScene(17);
    }
}
