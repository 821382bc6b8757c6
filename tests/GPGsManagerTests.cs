/*
 * Drives a GPGsManager as the example program does, feeding method lines through Program.Call, and
 * checks what it prints and what it leaves in the in-memory game service. Each test gets its own
 * manager, and every Run begins with Start on a fresh service.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class GPGsManagerTests {
	readonly GPGsManager manager = new GPGsManager { name = "GPGsManager" };
	/// <summary>
	/// Reads Instance on each use, so it sees the service that Run installed.
	/// </summary>
	UM_GameServiceManager service => UM_GameServiceManager.Instance;

	/// <summary>
	/// A null account removes the variable, so sign-in finds no "id:name" pair and fails. Only the
	/// service's collections are renewed; its static events keep handlers that earlier Start calls
	/// added.
	/// </summary>
	string Run (string account, params string[] lines) {
		Environment.SetEnvironmentVariable ("PLAY_GAMES_ACCOUNT", account);
		UM_GameServiceManager.Instance = new UM_GameServiceManager ();
		var output = new StringWriter ();
		Console.SetOut (output);
		foreach (var line in lines.Prepend ("Start")) {
			Program.Call (manager, line);
		}
		return output.ToString ();
	}

	[Fact]
	public void StartLogsResetsCountersAndWelcomesSignedInPlayer () {
		// Nonzero first, so the last assertion shows that Start clears it.
		manager.countCoinCollectedInOneRun = 7;
		var output = Run ("g42:Ana", "Login", "Start");
		Assert.Contains ("Enter GPGsManager", output);
		Assert.Contains ("ID: g42\nName: Ana", output);
		Assert.Equal (0, manager.countCoinCollectedInOneRun);
	}

	[Fact]
	public void LoginSucceedsOrFailsWithItsConnectionEvent () {
		Assert.Contains ("Player Connected to Game Services\nLogin Successful", Run ("g42:Ana", "Login"));
		Assert.Contains ("Player Disconnected to Game Services\nLogin Failed", Run (null, "Login"));
	}

	[Fact]
	public void The500thCoinUnlocks () {
		// Start, Login and 499 coin calls: one short of 500, which the next call reaches.
		Run ("g42:Ana", Enumerable.Repeat ("Achievement_Collect_Coin_500_In_One_Run", 499).Prepend ("Login").ToArray ());
		Assert.Empty (service.Unlocked);
		Program.Call (manager, "Achievement_Collect_Coin_500_In_One_Run");
		Assert.Contains ("collect500CoinsOneRun", service.Unlocked);
	}

	[Fact]
	public void NewCharacterUnlocks () {
		Run ("g42:Ana", "Login", "Achievement_New_Character");
		Assert.Contains ("newCharacter", service.Unlocked);
	}

	[Fact]
	public void Travel2000MeterUnlocksFrom2000 () {
		Run ("g42:Ana", "Login", "Achievement_Travel_2000_Meter 1999");
		Assert.Empty (service.Unlocked);
		Program.Call (manager, "Achievement_Travel_2000_Meter 2000");
		Assert.Contains ("travel2000Meter", service.Unlocked);
	}

	[Fact]
	public void The5thDashOfARunUnlocks () {
		var dash = "Achievement_Dash_5_Time_In_One_Run";
		// Four dashes, a Start that begins a new run, then four more: eight in all, yet neither
		// run reaches five until the next call.
		Run ("g42:Ana", "Login", dash, dash, dash, dash, "Start", dash, dash, dash, dash);
		Assert.Empty (service.Unlocked);
		Program.Call (manager, dash);
		Assert.Contains ("dash5Times", service.Unlocked);
	}

	[Fact]
	public void EachDashAddsAStep () {
		Run ("g42:Ana", "Login", "Achievement_Dash_100_Times", "Achievement_Dash_100_Times");
		Assert.Equal (2, service.Steps["dash100Times"]);
	}

	[Fact]
	public void EachScorePostLogsItsResultOnce () {
		var output = Run ("g42:Ana", "Login", "PostScoreToLeaderboard 1200", "PostScoreToLeaderboard 800", "PostScoreToLeaderboard -3");
		// Split gives one piece more than the matches, so 3 means the 1200 line appears twice: the
		// 800 post also reports 1200, the best the service keeps.
		Assert.Equal (3, output.Split ("Score submitted, new player high score: 1200\n").Length);
		Assert.Equal (2, output.Split ("Score submission failed: 400 / negative score -3\n").Length);
	}

	[Fact]
	public void ADestroyedComponentIsNoLongerCalled () {
		// Compared with this run rather than with a fixed count, because the static events still
		// hold handlers from earlier Start calls.
		var live = Run ("g42:Ana", "Login").Split ("Player Connected").Length;
		// This Start registers the handlers once more, and OnDestroy takes them off again.
		Assert.Equal (live, Run ("g42:Ana", "OnDestroy", "Login").Split ("Player Connected").Length);
	}

	[Fact]
	public void ShowsAchievementsAndLeaderboards () {
		var output = Run ("g42:Ana", "Login", "Achievement_New_Character", "PostScoreToLeaderboard 5", "ShowAchievement", "ShowLeaderboard", "ShowLeaderboardBasedOnID x");
		Assert.Contains ("Achievements:\n  newCharacter: unlocked\nLeaderboards:\n  leaderboard_far_far_away: 5\nx: no score", output);
	}

	[Fact]
	public void NothingIsSentWhileNotSignedIn () {
		manager.totalCoinCollectedInOneRun = 1;
		manager.totalDashInOneRun = 1;
		var output = Run (null, "Achievement_Collect_Coin_500_In_One_Run", "Achievement_New_Character", "Achievement_Travel_2000_Meter 2000", "Achievement_Dash_5_Time_In_One_Run", "Achievement_Dash_100_Times", "PostScoreToLeaderboard 1", "ShowLeaderboardBasedOnID x");
		Assert.Empty (service.Unlocked);
		Assert.Empty (service.Steps);
		Assert.Empty (service.Scores);
		// The service would print "x: no score" had the call reached it.
		Assert.DoesNotContain ("x: no score", output);
	}
}
