// Stands in for the Google Play Games plugin's platform: there is no account here, so sign-in fails unless a test sets it to succeed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
		public static bool DebugLogEnabled;

		/// <summary>Whether a sign-in succeeds; only a test's own call sets it.</summary>
		public static bool signInSucceeds;

		public PlayGamesClientConfiguration configuration;
		public bool authenticated { get; private set; }
		public readonly List<KeyValuePair<string, double>> progressReports = new List<KeyValuePair<string, double>>();
		public readonly List<KeyValuePair<string, int>> increments = new List<KeyValuePair<string, int>>();
		public readonly List<KeyValuePair<string, long>> scoreReports = new List<KeyValuePair<string, long>>();
		public int achievementsUIShown, leaderboardUIShown;

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform { configuration = configuration }; }
		public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

		public ILocalUser localUser { get { return this; } }

		/// <summary>
		/// Calls back at once with the static flag, with no account or network; the plugin asks
		/// Play Games to sign the user in.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = signInSucceeds;
			callback(authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			progressReports.Add(new KeyValuePair<string, double>(achievementID, progress));
			if (DebugLogEnabled) Debug.Log("[Play Games] achievement " + achievementID + " reported at " + progress + "%");
			callback(authenticated);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			increments.Add(new KeyValuePair<string, int>(achievementID, steps));
			if (DebugLogEnabled) Debug.Log("[Play Games] achievement " + achievementID + " incremented by " + steps);
			callback(authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scoreReports.Add(new KeyValuePair<string, long>(board, score));
			if (DebugLogEnabled) Debug.Log("[Play Games] score " + score + " reported to " + board);
			callback(authenticated);
		}

		/// <summary>
		/// Only counts calls, where the plugin opens the Play Games achievements screen.
		/// </summary>
		public void ShowAchievementsUI() { achievementsUIShown++; }
		public void ShowLeaderboardUI() { leaderboardUIShown++; }
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}
