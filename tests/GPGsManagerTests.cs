using System;
using System.IO;
using Xunit;

public class GPGsManagerTests {
	readonly GPGsManager manager = new GPGsManager { name = "GPGsManager" };

	string Run (string account, params string[] lines) {
		Environment.SetEnvironmentVariable ("PLAY_GAMES_ACCOUNT", account);
		UM_GameServiceManager.Instance = new UM_GameServiceManager ();
		var output = new StringWriter ();
		Console.SetOut (output);
		foreach (var line in lines) {
			Program.Call (manager, line);
		}
		return output.ToString ();
	}

	[Fact]
	public void NewCharacterUnlocksAfterLogin () {
		Run ("g42:Ana", "Start", "Login", "Achievement_New_Character");
		Assert.Contains ("newCharacter", UM_GameServiceManager.Instance.Unlocked);
	}
}
