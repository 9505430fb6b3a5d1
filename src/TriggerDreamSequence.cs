using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Plays a radio talk with a dream overlay that is shown on activation and hidden when the talk
/// ends.
/// </summary>
public class TriggerDreamSequence : TriggerRadioTalk
{
    public AudioClip activateSound;
    public AudioClip endSound;
    public GameObject sequence;

    public GameObject[] dreamWallsToRemove;

    public bool loadLevelOnEnd;

    /// <summary>
    /// Shows the overlay, which stays on until RadioCallbackEnded turns it off.
    /// </summary>
    public override void PostActivate()
    {
        // start a dream sequence indicator image, also a floaty text thing
        sequence.SetActive(true);
        AudioController.main.PlaySoundOnChannel(activateSound, AudioController.Channel.Ui);

        return;
    }
    public override void RadioCallbackEnded()
    {
        base.RadioCallbackEnded();

        AudioController.main.PlaySoundOnChannel(endSound, AudioController.Channel.Ui);

        // end dream sequence indicator image and floaty text thing

        sequence.SetActive(false);

        // Every entry must be assigned; a null entry throws and the level load below never runs.
        foreach (var g in dreamWallsToRemove)
        {
            g.SetActive(false);
        }

        if (loadLevelOnEnd)
        {
            PlayerController.main.LoadLevel(5, 6, 1);
        }
       
        return;
    }
}
