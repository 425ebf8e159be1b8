// Stand-in for Google Play Games, which can't be had here: no Google service is reached. Sign-in
// succeeds unless a test sets signInFails; the scores reported to each leaderboard are kept.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		public static bool signInFails;
		public static Dictionary<string, long> scores = new Dictionary<string, long>();
		bool signedIn;

		public static void Activate() { Social.Active = new PlayGamesPlatform(); }

		public ILocalUser localUser { get { return this; } }

		public void Authenticate(Action<bool> callback) {
			signedIn = !signInFails;
			callback(signedIn);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			if (signedIn) scores[board] = score;
			callback(signedIn);
		}

		public void ShowLeaderboardUI() { Debug.Log("leaderboard" + string.Concat(scores.Select(s => " " + s.Key + ": " + s.Value))); }
	}
}
