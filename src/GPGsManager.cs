/*
 * Connects gameplay events to the game-services manager: this Unity component unlocks or
 * increments achievements, submits leaderboard scores and opens the services' UI, and most of
 * these calls act only while the connection state reads CONNECTED. The per-run counters for coins
 * and dashes start at zero in Start and are advanced by the gameplay calls, so a count lasts as
 * long as this component instance. Connection events are subscribed in Start and released in
 * OnDestroy. The score handler is attached just before each submission and detaches itself when
 * the result arrives.
 */
using UnityEngine;

public class GPGsManager : MonoBehaviour {

	void Start () {
		Debug.Log ("Enter " + name);

		countDashInOneRun = 0;
		countCoinCollectedInOneRun = 0;
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;

		if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED && UM_GameServiceManager.Instance.Player != null) {
			Debug.Log("Welcome Google Play User \nID: " + UM_GameServiceManager.Instance.Player.PlayerId);
			Debug.Log("Name: " + UM_GameServiceManager.Instance.Player.Name);
		}
	}

	void OnDestroy () {
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
		// The score handler is removed here as well, in case the object is destroyed while a
		// submission is pending; removing a handler that is not attached has no effect.
		UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
	}

	#region Login
	public void Login() {
		// Signs in through Unity's Social API rather than the game-services manager, and the
		// callback only logs the outcome.
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				Debug.Log("Login Successful");
			} else {
				Debug.Log("Login Failed");
			}
		});
	}
	#endregion

	#region Achievement
	// ====================ACHIEVEMENT=======================
	public const string achievement_collect_coin_500_in_one_run = "ACHIEVEMENT_ID_COLLECT_COIN_PLACEHOLDER";
	public const string achievement_new_character = "ACHIEVEMENT_ID_NEW_CHARACTER_PLACEHOLDER";
	public const string achievement_travel_2000_meter = "ACHIEVEMENT_ID_TRAVEL_PLACEHOLDER";
	public const string achievement_dash_5_time_in_one_run = "ACHIEVEMENT_ID_DASH_IN_ONE_RUN_PLACEHOLDER";
	public const string achievement_dash_100_times = "ACHIEVEMENT_ID_DASH_TOTAL_PLACEHOLDER";

	private const string achievementCollectCoin500InOneRunID = "collect500CoinsOneRun";
	private const string achievementNewCharacterID = "newCharacter";
	private const string achievementTravel2000MeterID = "travel2000Meter";
	private const string achievementDash5TimesInOneRunID = "dash5Times";
	private const string achievementDash100TimesID = "dash100Times";

	/// <summary>
	/// These thresholds are public serialized fields, so values set in the Inspector replace these
	/// defaults.
	/// </summary>
	public int totalCoinCollectedInOneRun = 500;
	public int totalTravel = 2000;
	public int totalDashInOneRun = 5;
	public int countCoinCollectedInOneRun;
	public int countDashInOneRun;
	
	public void Achievement_Collect_Coin_500_In_One_Run () {
		countCoinCollectedInOneRun ++;
		// The unlock is attempted only once the count reaches totalCoinCollectedInOneRun. With 500,
		// that is the 500th coin, and the unlock is repeated for every coin after it.
		if (countCoinCollectedInOneRun < totalCoinCollectedInOneRun) {
			return;
		}

		if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			UM_GameServiceManager.instance.UnlockAchievement(achievementCollectCoin500InOneRunID);
		}
	}
	
	public void Achievement_New_Character () {
		if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			UM_GameServiceManager.instance.UnlockAchievement(achievementNewCharacterID);
		}
	}

	public void Achievement_Travel_2000_Meter (int distance) {
		// Example: with totalTravel 2000, a distance of 1999 does nothing. Any distance of 2000 or
		// more sends the unlock request again on every call while connected.
		if ((distance >= totalTravel) && (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)) {
			UM_GameServiceManager.instance.UnlockAchievement(achievementTravel2000MeterID);
		}
	}

	public void Achievement_Dash_5_Time_In_One_Run () {
		countDashInOneRun ++;
		// Unlike the coin check, this tests for equality, so with the default of 5 the unlock is
		// tried only on the 5th dash. If the service is disconnected at that moment, later dashes
		// in the same run never retry.
		if (countDashInOneRun != totalDashInOneRun) {
			return;
		}

		if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			UM_GameServiceManager.instance.UnlockAchievement(achievementDash5TimesInOneRunID);
		}
	}

	public void Achievement_Dash_100_Times () {
		if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			// Adds one step per dash and keeps no local counter; the service side holds the
			// running total.
			UM_GameServiceManager.instance.IncrementAchievement(achievementDash100TimesID, 1);
		}
	}

	/// <summary>
	/// Opens the UI without checking the connection state, unlike ShowLeaderboardBasedOnID.
	/// </summary>
	public void ShowAchievement () {
		UM_GameServiceManager.instance.ShowAchievementsUI ();
	}
	#endregion

	#region Leaderboard
	// ====================LEADERBOARD=======================
	public const string leaderboard_far_far_away = "LEADERBOARD_ID_PLACEHOLDER";

	private const string leaderboardFarFarAwayID = "leaderboard_far_far_away";

	public void PostScoreToLeaderboard (int score) {
		if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			// Removing the handler before adding it keeps a single subscription, even when several
			// scores are submitted before a result arrives.
			UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
			UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
			UM_GameServiceManager.instance.SubmitScore (leaderboardFarFarAwayID, score);
		}
	}

	public void ShowLeaderboard () {
		UM_GameServiceManager.instance.ShowLeaderBoardsUI ();
	}

	public void ShowLeaderboardBasedOnID (string leaderboardId) {
		if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			UM_GameServiceManager.instance.ShowLeaderBoardUI (leaderboardId);
		}
	}

	void HandleActionScoreSubmitted (UM_LeaderboardResult res) {
		// Detaches on the first result, so each subscription serves one submission.
		UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
		if(res.IsSucceeded) {
			var score = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
			Debug.Log("Score submitted, new player high score: " + score.LongScore);
		}else {
			
			Debug.Log("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
		}
	}
	#endregion

	#region Connection_Async_Events_Handlers
	void OnPlayerConnected() {
		Debug.Log("Player Connected to Game Services");
	}
	
	
	void OnPlayerDisconnected() {
		Debug.Log("Player Disconnected to Game Services");
	}
	#endregion
}
