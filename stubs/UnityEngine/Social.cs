// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms) as Google Play
// Games serves it: the local user is always signed in, and reported scores and achievement
// progress are kept here and printed; nothing is sent anywhere.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public class LocalUser {
		public void Authenticate (Action<bool> callback) { callback (true); }
	}
}

namespace UnityEngine {
	public static class Social {
		public static LocalUser localUser = new LocalUser ();
		internal static Dictionary<string, long> scores = new Dictionary<string, long> ();
		internal static Dictionary<string, double> achievements = new Dictionary<string, double> ();

		internal static void Clear () { scores.Clear (); achievements.Clear (); }

		public static void ReportScore (long score, string board, Action<bool> callback) {
			scores [board] = score;
			Debug.Log ("leaderboard " + board + ": posted " + score);
			callback (true);
		}

		// Printed the first time an achievement is reported.
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			if (!achievements.ContainsKey (achievementID)) Debug.Log ("achievement reported: " + achievementID);
			achievements [achievementID] = progress;
			callback (true);
		}

		public static void ShowAchievementsUI () {
			Debug.Log ("achievements: " + (achievements.Count == 0 ? "none" : string.Join (", ", achievements.Keys)));
		}
	}
}
