// Stand-in for Prime31's Play Game Services plug-in: sign-in succeeds with a local player, scores are kept
// in memory per leaderboard (best per player) and load back best first; events fire on a later frame.
// No Google servers are reached.
using System;
using System.Collections.Generic;
using System.Linq;

public enum GPGLeaderboardTimeScope { Today = 1, ThisWeek = 2, AllTime = 3 }

public class GPGPlayerInfo
{
	public string playerId;
	public string name;
}

public class GPGScore
{
	public string leaderboardId;
	public string playerId;
	public string displayName;
	public string avatarUrl;
	public double value;
	public int rank;
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;
	public static event Action<string> profileImageLoadedAtPathEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> submitScoreFailedEvent;

	internal static void OnAuthenticated(string id) { authenticationSucceededEvent?.Invoke(id); }
	internal static void OnScoresLoaded(List<GPGScore> scores) { loadScoresSucceededEvent?.Invoke(scores); }
	internal static void OnScoreSubmitted(string id, Dictionary<string, object> info) { submitScoreSucceededEvent?.Invoke(id, info); }
	internal static void OnScoreFailed(string id, string error) { submitScoreFailedEvent?.Invoke(id, error); }
}

public static class PlayGameServices
{
	static readonly GPGPlayerInfo player = new GPGPlayerInfo { playerId = "local", name = "Player" };
	static bool signedIn;
	// leaderboard id -> player id -> best score
	static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
	static readonly HashSet<string> achievements = new HashSet<string>();

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews) { }

	public static void authenticate()
	{
		StandIns.Later.Run(1, () => { signedIn = true; GPGManager.OnAuthenticated(player.playerId); });
	}

	public static bool isSignedIn() { return signedIn; }

	public static void signOut() { signedIn = false; }

	public static GPGPlayerInfo getLocalPlayerInfo() { return player; }

	public static void submitScore(string leaderboardId, long score) { submitScore(leaderboardId, score, string.Empty); }

	public static void submitScore(string leaderboardId, long score, string scoreTag)
	{
		if (!signedIn) { StandIns.Later.Run(1, () => GPGManager.OnScoreFailed(leaderboardId, "not signed in")); return; }
		if (!boards.TryGetValue(leaderboardId, out var board)) boards[leaderboardId] = board = new Dictionary<string, long>();
		bool best = !board.TryGetValue(player.playerId, out long old) || score > old;
		if (best) board[player.playerId] = score;
		var info = new Dictionary<string, object> { { "leaderboardId", leaderboardId }, { "playerId", player.playerId }, { "score", score }, { "newBest", best } };
		StandIns.Later.Run(1, () => GPGManager.OnScoreSubmitted(leaderboardId, info));
	}

	/// <summary>All scores are from this run, so every time scope holds the same rows.</summary>
	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		if (!signedIn) return;
		var rows = new List<GPGScore>();
		if (boards.TryGetValue(leaderboardId, out var board))
			foreach (var kv in board.OrderByDescending(kv => kv.Value))
				rows.Add(new GPGScore { leaderboardId = leaderboardId, playerId = kv.Key, displayName = kv.Key == player.playerId ? player.name : kv.Key, value = kv.Value, rank = rows.Count + 1 });
		StandIns.Later.Run(1, () => GPGManager.OnScoresLoaded(rows));
	}

	/// <summary>The service's own leaderboard view: printed, one line a board, best first.</summary>
	public static void showLeaderboards()
	{
		foreach (var b in boards)
			System.Console.WriteLine("leaderboard " + b.Key + ": " + string.Join(", ", b.Value.OrderByDescending(kv => kv.Value).Select(kv => (kv.Key == player.playerId ? player.name : kv.Key) + " " + kv.Value)));
		if (boards.Count == 0) System.Console.WriteLine("leaderboard: no scores yet");
	}

	/// <summary>Players here have no avatar (avatarUrl is null), so no image is ever reported.</summary>
	public static void loadProfileImageForUri(string uri) { }

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { achievements.Add(achievementId); }
}
