/*
 * Updates the HUD vitals from values that other code pushes in. These are per-item powerup
 * countdowns chosen by item type, a vault countdown and a pages-mode timer shown as mm:ss, a page
 * counter out of 8, and a yellow "+N" fortune popup. The popup's fade is the only state this
 * component advances on its own, in FixedUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiVitals : MonoBehaviour {

    [Header("Sanity")]
    public Text uiSanityAmount;
    public Image uiSanityUpdated;

    [Header("Fortune")]
    public Text uiFortuneAmount;
    public Text uiFortuneOffset;
    public Image uiFortuneUpdated;
    /// <summary>
    /// Alpha of the fortune offset text. AnimateFortuneOffset sets it to 1 and FixedUpdate lowers
    /// it.
    /// </summary>
    float uiFortuneOffsetAlpha;

    [Header("Items")]
    public GameObject timerEffigy;
    public GameObject timerSecurityScan;
    public GameObject timerAdrenaline;
    public GameObject timerProtector;
    public GameObject timerMotionTracker;
    public Text textEffigy;
    public Text textSecurityScan;
    public Text textAdrenaline;
    public Text textProtector;
    public Text textMotionTracker;
    public Text textTimerVault;

    [Header("Pages Mode")]
    public GameObject uiPagesMode;
    public Text uiPagesModeTime;
    public Text uiPagesModePagesCollected;

    /// <summary>
    /// Shows the timer object for the given type and sets its starting count. A type not listed
    /// here does nothing.
    /// </summary>
    public void ActivateItemUsage (Item.UseItemType type, int time) {
        switch (type) {
            case Item.UseItemType.Effigy:
                timerEffigy.SetActive(true);
                textEffigy.text = time.ToString();
                break;          
            case Item.UseItemType.SecurityScan:
                timerSecurityScan.SetActive(true);
                textSecurityScan.text = time.ToString();
                break;          
            case Item.UseItemType.Adrenaline:
                timerAdrenaline.SetActive(true);
                textAdrenaline.text = time.ToString();
                break;          
            case Item.UseItemType.Protector:
                timerProtector.SetActive(true);
                textProtector.text = time.ToString();
                break;          
            case Item.UseItemType.MotionTracker:
                timerMotionTracker.SetActive(true);
                textMotionTracker.text = time.ToString();
                break;
        }
    }

    //VAULT TIMER
    public void UpdateVaultTimer (int amount) {
        // amount / 60 is integer division, so Floor changes nothing. For example, 125 gives 2
        // minutes and 5 seconds, shown as "02:05".
        float minutes = Mathf.Floor(amount / 60);
        float seconds = Mathf.RoundToInt(amount % 60);
        string minutesString = Mathf.RoundToInt(minutes).ToString();
        string secondsString = Mathf.RoundToInt(seconds).ToString();

        // One-digit parts get a leading zero. Minutes above 99 print in full, so 6000 shows
        // "100:00".
        if (minutes < 10) {
            minutesString = "0" + minutes;
        }

        if (seconds < 10) {
            secondsString = "0" + Mathf.RoundToInt(seconds);
        }

        textTimerVault.text = minutesString + ":" + secondsString;
        // Only shows the text if it is hidden; HideVaultTimer turns it off again.
        if (textTimerVault.gameObject.activeSelf == false) {
            textTimerVault.gameObject.SetActive(true);
        }
    }

    public void HideVaultTimer () {
        textTimerVault.gameObject.SetActive(false);
    }

    public void UpdateItemTime (Item.UseItemType type, int amount) {
        bool clear = false;

        // A negative amount means the item has expired: the label shows "0" and its timer object
        // is hidden. An amount of zero also shows "0", but the timer stays visible.
        if (amount < 0) {
            clear = true;
        }

        string stringValue;
        if (clear) {
            stringValue = "0";
        }else {
            stringValue = amount.ToString();
        }

        switch (type) {
            case Item.UseItemType.Effigy:
                textEffigy.text = stringValue;
                if (clear) {
                    timerEffigy.SetActive(false);
                }
                break;
            case Item.UseItemType.SecurityScan:
                textSecurityScan.text = stringValue;
                if (clear) {
                    timerSecurityScan.SetActive(false);
                }
                break;
            case Item.UseItemType.Adrenaline:
                textAdrenaline.text = stringValue;
                if (clear) {
                    timerAdrenaline.SetActive(false);
                }
                break;
            case Item.UseItemType.Protector:
                textProtector.text = stringValue;
                if (clear) {
                    timerProtector.SetActive(false);
                }
                break;
            case Item.UseItemType.MotionTracker:
                textMotionTracker.text = stringValue;
                if (clear) {
                    timerMotionTracker.SetActive(false);
                }
                break;
        }
    }

    public void StopAllPowerups () {
        timerEffigy.SetActive(false);
        timerSecurityScan.SetActive(false);
        timerAdrenaline.SetActive(false);
        timerProtector.SetActive(false);
        timerMotionTracker.SetActive(false);
    }

    /// <summary>
    /// Each physics step lowers the alpha by the step time, so a popup fades over about one second
    /// of game time. The last step can leave it slightly below zero.
    /// </summary>
    void FixedUpdate () {
        //FORTUNE OFFSET
        if (uiFortuneOffsetAlpha > 0) {
            uiFortuneOffsetAlpha -= Time.deltaTime;
        }
        // The colour is reassigned every step as yellow (1,1,0) with the current alpha.
        uiFortuneOffset.color = new Color(1,1,0,uiFortuneOffsetAlpha);
    }

    /// <summary>
    /// For example, 50 shows "+50" and restarts the fade from full opacity.
    /// </summary>
    public void AnimateFortuneOffset (int amount) {
        uiFortuneOffset.text= ("+" + amount);
        uiFortuneOffsetAlpha = 1;
    }

    /// <summary>
    /// Same mm:ss formatting as UpdateVaultTimer, but it never changes the text's visibility.
    /// </summary>
    public void UpdatePagesTimer (int t) {
        float minutes = Mathf.Floor(t / 60);
        float seconds = Mathf.RoundToInt(t % 60);
        string minutesString = Mathf.RoundToInt(minutes).ToString();
        string secondsString = Mathf.RoundToInt(seconds).ToString();

        if (minutes < 10) {
            minutesString = "0" + minutes;
        }

        if (seconds < 10) {
            secondsString = "0" + Mathf.RoundToInt(seconds);
        }

        uiPagesModeTime.text = minutesString + ":" + secondsString;
    }

    public void UpdatePages (int pages) {
        // The total of 8 is fixed in the text.
        uiPagesModePagesCollected.text = "PAGES: " + pages + "/8";
    }
}
