/*
 * Starts radio dialogue chunk talkIndex through UiRadio and passes itself, so UiRadio calls
 * RadioCallbackEnded when the talk finishes or is interrupted. That callback then applies any
 * scrapbook unlock and achievement.
 */
using UnityEngine;

public class TriggerRadioTalk : Trigger
{
	public int talkIndex;
	public bool unlockBreakingAndEnteringAchievement;
	/// <summary>
	/// A value of -1 means no scrapbook unlock. Page values 0 to 7 select the eight saved page
	/// arrays, and unlockScrapbookObject indexes an entry within the chosen array.
	/// </summary>
	public int unlockScrapbookPage = -1;
	public int unlockScrapbookObject = -1;

	public override void TriggerActivate()
	{
		base.TriggerActivate();
		UiController.ui.uiRadio.Talk(talkIndex, this);
		PostActivate();
	}

	/// <summary>
	/// Hook for subclasses. It runs as soon as the talk is started and before any dialogue plays,
	/// because Talk only starts a coroutine.
	/// </summary>
	public virtual void PostActivate()
	{

	}

	/// <summary>
	/// Called by the UIRadio class when the radio interaction ends
	/// </summary>
	public virtual void RadioCallbackEnded()
	{
		if (unlockScrapbookPage != -1)
			UnlockScrapbook();

		if (unlockBreakingAndEnteringAchievement)
		{
			GooglePlayController.main.UnlockAchivement("ACHIEVEMENT_ID_PLACEHOLDER");
		}
	}

	/// <summary>
	/// Always raises the new-entry notice, but a page outside 0 to 7 marks no entry as unlocked.
	/// </summary>
	public void UnlockScrapbook()
	{
		UiController.ui.uiScrapbook.NewScrapbookEntry();

		switch (unlockScrapbookPage)
		{
			case 0:
				SaveState.main.coreGameData.scrapbookUnlockedPage1[unlockScrapbookObject] = 1;
				break;
			case 1:
				SaveState.main.coreGameData.scrapbookUnlockedPage2[unlockScrapbookObject] = 1;
				break;
			case 2:
				SaveState.main.coreGameData.scrapbookUnlockedPage3[unlockScrapbookObject] = 1;
				break;
			case 3:
				SaveState.main.coreGameData.scrapbookUnlockedPage4[unlockScrapbookObject] = 1;
				break;
			case 4:
				SaveState.main.coreGameData.scrapbookUnlockedPage5[unlockScrapbookObject] = 1;
				break;
			case 5:
				SaveState.main.coreGameData.scrapbookUnlockedPage6[unlockScrapbookObject] = 1;
				break;
			case 6:
				SaveState.main.coreGameData.scrapbookUnlockedPage7[unlockScrapbookObject] = 1;
				break;
			case 7:
				SaveState.main.coreGameData.scrapbookUnlockedPage8[unlockScrapbookObject] = 1;
				break;
		}
	}
}
