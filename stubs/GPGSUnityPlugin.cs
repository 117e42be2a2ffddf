// Stand-in for the Google Play Games sign-in and leaderboard service: signing in succeeds, each
// leaderboard keeps the best score sent to it, and showing one prints it.
using System.Collections.Generic;

public static class GPGSUnityPlugin {
	static bool signedIn;
	static Dictionary<string, long> best = new Dictionary<string, long>();

	public static bool IsSignedIn() { return signedIn; }
	public static void StartConnections() { signedIn = true; }
	public static void BeginUserInitiatedSignIn() { signedIn = true; }

	public static void SubmitScoreImmediate(string leaderboardId, long score) {
		long old;
		if (!best.TryGetValue(leaderboardId, out old) || score > old) best[leaderboardId] = score;
	}

	public static void ShowLeaderboard(string leaderboardId) {
		long score;
		best.TryGetValue(leaderboardId, out score);
		UnityEngine.Debug.Log("leaderboard " + leaderboardId + ": best " + score);
	}

	public static void Reset() { signedIn = false; best.Clear(); }
}
