// Stand-in for the game-services plug-in and the play-games service behind it: state in memory
// for the one player on the device, whose account is PLAY_GAMES_ACCOUNT ("id:name").
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the signed-in player, unlocked achievements, step totals and best score per leaderboard in
/// memory on one static instance that can be replaced. Sign-in reads PLAY_GAMES_ACCOUNT, needs both
/// parts of "id:name", and raises the static connect or disconnect event. A negative score comes
/// back as error 400.
/// </summary>
public enum UM_ConnectionState { DISCONNECTED, CONNECTED }
public enum UM_TimeSpan { ALL_TIME }
public enum UM_CollectionType { GLOBAL }

public class UM_Player {
	public string PlayerId;
	public string Name;
}

public class UM_Score {
	public long LongScore;
}

public class UM_Leaderboard {
	public string Id;

	public UM_Score GetCurrentPlayerScore (UM_TimeSpan timeSpan, UM_CollectionType collection) {
		return new UM_Score { LongScore = UM_GameServiceManager.Instance.Scores[Id] };
	}
}

public class UM_Error {
	public int Code;
	public string Description;
}

public class UM_LeaderboardResult {
	public UM_Leaderboard Leaderboard;
	public UM_Error Error;
	public bool IsSucceeded => Error == null;
}

public class UM_GameServiceManager {
	public static UM_GameServiceManager Instance = new UM_GameServiceManager ();
	public static UM_GameServiceManager instance => Instance;
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;
	public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

	public UM_ConnectionState ConnectionSate;
	public UM_Player Player;
	public readonly HashSet<string> Unlocked = new HashSet<string> ();
	public readonly Dictionary<string, int> Steps = new Dictionary<string, int> ();
	public readonly Dictionary<string, long> Scores = new Dictionary<string, long> ();

	public bool SignIn () {
		if (ConnectionSate == UM_ConnectionState.CONNECTED) {
			return true;
		}
		var account = (Environment.GetEnvironmentVariable ("PLAY_GAMES_ACCOUNT") ?? "").Split (':', 2);
		if (account.Length < 2) {
			OnPlayerDisconnected?.Invoke ();
			return false;
		}
		Player = new UM_Player { PlayerId = account[0], Name = account[1] };
		ConnectionSate = UM_ConnectionState.CONNECTED;
		OnPlayerConnected?.Invoke ();
		return true;
	}

	public void UnlockAchievement (string id) {
		Unlocked.Add (id);
	}

	public void IncrementAchievement (string id, int steps) {
		Steps[id] = Steps.GetValueOrDefault (id) + steps;
	}

	public void ShowAchievementsUI () {
		Console.WriteLine ("Achievements:");
		foreach (var id in Unlocked) {
			Console.WriteLine ("  " + id + ": unlocked");
		}
		foreach (var step in Steps) {
			Console.WriteLine ("  " + step.Key + ": " + step.Value + " steps");
		}
	}

	public void SubmitScore (string id, long score) {
		var result = new UM_LeaderboardResult ();
		if (score < 0) {
			result.Error = new UM_Error { Code = 400, Description = "negative score " + score };
		} else {
			Scores[id] = Math.Max (score, Scores.GetValueOrDefault (id));
			result.Leaderboard = new UM_Leaderboard { Id = id };
		}
		ActionScoreSubmitted?.Invoke (result);
	}

	public void ShowLeaderBoardsUI () {
		Console.WriteLine ("Leaderboards:");
		foreach (var score in Scores) {
			Console.WriteLine ("  " + score.Key + ": " + score.Value);
		}
	}

	public void ShowLeaderBoardUI (string id) {
		Console.WriteLine (id + ": " + (Scores.TryGetValue (id, out var best) ? best.ToString () : "no score"));
	}
}
