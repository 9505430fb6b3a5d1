/*
 * Holds sanity, fortune and pages-mode progress, and writes each change straight to the HUD text.
 * PlayerController drains sanity through SubtractSanity, which gives two one-time warnings and
 * brings the wailer in front of the player at zero. In pages mode a one-second coroutine counts
 * play time and wakes the wailer after a minute. Each collected page raises the wailer's speed
 * until the eighth ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerVitals : MonoBehaviour
{

     public float currentSanity = 100;
    public int currentFortune;

    bool sanityWarningUsed;
    bool sanityAlmostDepletedWarningUsed;

    public int currentPages;
    public int currentTime;

    bool pagesGameActive = true;

    bool setWailerActive;

    /// <summary>
    /// The drain is ignored while grabbed, while the wailer is frozen by an effigy, and while the
    /// protection powerup is active. The HUD shows the value truncated, so 54.9 appears as 54.
    /// </summary>
    public void SubtractSanity(float delta)
    {
        if (PlayerController.main.beingGrabbedByWailer == true)
            return;

        if (AiController.ai.wailer.frozenByEffigy == true)
            return;

        if (PlayerController.main.powerupProtectedBySanityProtect == true)
            return;

        currentSanity -= delta;
        UiController.ui.uiVitals.uiSanityAmount.text = "SANITY: " + ((int)currentSanity).ToString() + "%";

        // Because of the else-if, when one drop crosses both 55 and 20, only the first warning
        // shows on that call and the second shows on the next.
        if (sanityWarningUsed == false && currentSanity <= 55)
        {
            sanityWarningUsed = true;
            UiController.ui.DisplayGenericPrompt("Your sanity is running low!" ,2 );
        }
        else
        if (sanityAlmostDepletedWarningUsed == false && currentSanity <= 20)
        {
            sanityAlmostDepletedWarningUsed = true;
            UiController.ui.DisplayGenericPrompt("YOU ARE ALMOST INSANE!", 2);
        }

        // Sanity has no lower bound here, so every call at or below zero repeats the wailer
        // placement.
        if (currentSanity <= 0)
        {
            DeathByInsanity();
        }
    }

    public void GrantSanity(float delta)
    {
        currentSanity += delta;

        // Sanity is capped at 100 after adding.
        if (currentSanity > 100)
            currentSanity = 100;

        UiController.ui.uiVitals.uiSanityAmount.text = "SANITY: " + ((int)currentSanity).ToString() + "%";
    }

    public void GrantFortune(int amount)
    {
        currentFortune += amount;
        UiController.ui.uiVitals.uiFortuneAmount.text = "FORTUNE: $" + currentFortune.ToString();
        UiController.ui.uiVitals.AnimateFortuneOffset(amount);
    }

    /// <summary>
    /// Places the wailer 0.8 units in front of the player.
    /// </summary>
    void DeathByInsanity()
    {
        AiController.ai.wailer.transform.position = this.transform.position + this.transform.forward * 0.8f;
    }

    //Load
    public void UpdateSanity(float amount)
    {
        // On load the value is set directly, with no warnings and no cap.
        currentSanity = amount;
        UiController.ui.uiVitals.uiSanityAmount.text = "SANITY: " + ((int)currentSanity).ToString() + "%";
    }

    public void UpdateFortune(int amount)
    {
        currentFortune = amount;
        UiController.ui.uiVitals.uiFortuneAmount.text = "FORTUNE: $" + currentFortune.ToString();
    }

    public void ActivatePagesMode()
    {
        StartCoroutine(PagesModeTimer());
    }

    /// <summary>
    /// pagesGameActive is checked again after each wait, so ending the game mid-second adds no
    /// extra tick, and seconds spent grabbed are not counted. The wailer wakes once when the count
    /// passes 60, at second 61.
    /// </summary>
    IEnumerator PagesModeTimer()
    {
        while (pagesGameActive)
        {
            yield return new WaitForSeconds(1);

            if (pagesGameActive == false)
                break;

            if (PlayerController.main.beingGrabbedByWailer)
                continue;

            currentTime++;
            UiController.ui.uiVitals.UpdatePagesTimer(currentTime);
            if (currentTime > 60 && setWailerActive == false)
            {
                setWailerActive = true;
                AiController.ai.ActivateWailer();
            }
        }
    }

    public void CollectPage()
    {
        currentPages++;
        UiController.ui.uiVitals.UpdatePages(currentPages);
        // Page 1 wakes the wailer, and pages 2 to 7 raise its speed multiplier from 1.1 to 2.4,
        // changing the music at pages 2, 4 and 6. Page 8 hides the wailer, stops the timer and
        // reports the time, and any later page only updates the count.
        switch (currentPages)
        {
            default:
            break;
            case 1:
            {
               AiController.ai.ActivateWailer();
                break;
            }
            case 2:
            {
                AiController.ai.wailer.speedMultiplier = 1.1f;
                AudioController.main.SetMusic(1);
                break;
            }
            case 3:
            {
                AiController.ai.wailer.speedMultiplier = 1.2f;
                break;
            }
            case 4:
            {
                AiController.ai.wailer.speedMultiplier = 1.4f;
                AudioController.main.SetMusic(2);
                break;
            }
            case 5:
            {
                AiController.ai.wailer.speedMultiplier = 1.6f;
                break;
            }
            case 6:
            {
                AiController.ai.wailer.speedMultiplier = 2f;
                AudioController.main.SetMusic(3);
                break;
            }
            case 7:
            {
                AiController.ai.wailer.speedMultiplier = 2.4f;
                break;
            }
            case 8:
            {
                AiController.ai.wailer.gameObject.SetActive(false);
                pagesGameActive = false;
                UiController.ui.DisplayGenericPrompt("YOU SURVIVED...",3);
                GameMode.main.EndPagesGame(currentTime);
                break;
            }

        }
    }

}
