// Stand-in for Google Play Games (GooglePlayGames), the sign-in, leaderboard and achievement
// service: it signs in a local player, records the scores and achievements reported while signed
// in, and prints each one; the leaderboard and achievement screens print what was recorded.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	/// <summary>The client's settings; the local player needs none of them.</summary>
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }

			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>The saved games client; GPGSManager names its namespace but calls none of it.</summary>
	public interface ISavedGameClient { }
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;
		bool signedIn;
		string defaultLeaderboard;
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Activate()
		{
			if (instance == null) instance = new PlayGamesPlatform();
			Social.Active = instance;
			return instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }

		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			Debug.Log("gpgs: signed in as the local player");
			callback(true);
		}

		public void SignOut()
		{
			signedIn = false;
			Debug.Log("gpgs: signed out");
		}

		public void SetDefaultLeaderboardForUI(string leaderboardId) { defaultLeaderboard = leaderboardId; }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (signedIn)
			{
				achievements[achievementID] = progress;
				Debug.Log("gpgs: achievement " + achievementID + " " + progress + "%");
			}
			callback(signedIn);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			if (signedIn)
			{
				double done;
				achievements.TryGetValue(achievementID, out done);
				achievements[achievementID] = done + steps;
				Debug.Log("gpgs: achievement " + achievementID + " +" + steps + " steps");
			}
			callback(signedIn);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (signedIn)
			{
				long best;
				if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
				Debug.Log("gpgs: score " + score + " on " + board);
			}
			callback(signedIn);
		}

		public void ShowLeaderboardUI()
		{
			long best;
			Debug.Log("gpgs: leaderboard " + defaultLeaderboard + ": " + (scores.TryGetValue(defaultLeaderboard ?? "", out best) ? "best " + best : "no score"));
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("gpgs: achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));
		}
	}
}
