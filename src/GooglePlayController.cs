using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlayController : MonoBehaviour 
{
	public static GooglePlayController main;
    public bool initSignin;
	public bool signedIn;

    public MainMenu handleMainMenu;

	/// <summary>
	/// Kept across scene loads. A second copy tells its own menu the user is already logged in,
	/// then destroys itself.
	/// </summary>
	void Start () 
	{
		// enforce single
		if(main != null)
		{
			handleMainMenu.AlreadyLoggedIn();
			Destroy(gameObject);
			return;
		}
		else
		{
			main = this;
		}

		// don't destroy on load
		DontDestroyOnLoad(gameObject);

		// api config
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

		// initialize api
		PlayGamesPlatform.InitializeInstance(config);

		// debug
		PlayGamesPlatform.DebugLogEnabled = true;

		// init
		StartCoroutine(DelayStart());
	}

	// honestly it just fails with no logging.
	// the android SDK needs to have a couple seconds to register it's games services configuration file
	// otherwise it simply does not attempt to sign on.
	IEnumerator DelayStart()
	{
		yield return new WaitForSeconds(1f);
		StartFinal();
	}

	void StartFinal()
	{
        // Marks that sign-in was attempted, whatever the outcome.
        initSignin = true;

		// try to sign in
		PlayGamesPlatform.Activate();
		SignIn();
	}

	public void SignIn()
	{
		// The callback arrives later. signedIn stays false until it reports success, and is reset
		// to false on failure.
		Social.localUser.Authenticate((bool success) => 
		{
			if(success)
			{
				// activate menu
				handleMainMenu.LoginSuccess();
				signedIn = true;
			}
			else
			{
				// the menu manager has it's own refresh function
				// which we call with a boolean, as it handles
				// refreshes and activation itself.
				handleMainMenu.LoginFailed();
				signedIn = false;
			}
		});
	}

	public void UnlockAchivement(string id)
	{
		// 100.0 reports the achievement as fully complete. The result is ignored.
		Social.ReportProgress(id, 100.0, (bool success) => {
		});
	}

	public void IncrementAchivement(string id, int amount)
	{
		// Incremental progress goes through the Play Games instance directly, since Social offers
		// no increment call.
		PlayGamesPlatform.Instance.IncrementAchievement(id, amount, (bool success) => {
		});
	}

	public void ShowAchivementsUI()
	{
		Social.ShowAchievementsUI();
	}

	public void AddLeaderboardScore(string id, long score)
	{
		// The leaderboard id is the second argument here. Failures are ignored.
		Social.ReportScore(score, id, (bool success) => {
		});
	}

	public void ShowLeaderboardsUI()
	{
		Social.ShowLeaderboardUI();
	}
}
