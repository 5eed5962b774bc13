// Stand-in for the Google Play Games plug-in: its leaderboard shows the scores that the Social
// stand-in (stubs/UnityEngine/Social.cs) keeps.
using UnityEngine;

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform ();

		public static void Activate () { }

		public void ShowLeaderboardUI (string leaderboardId) {
			Debug.Log ("leaderboard " + leaderboardId + ": " + (Social.scores.TryGetValue (leaderboardId, out long best) ? "best " + best : "no score yet"));
		}
	}
}

namespace GooglePlayGames.BasicApi {
	// GameState opens this namespace; it calls nothing in it.
	static class BasicApi { }
}
