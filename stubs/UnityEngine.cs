// Stand-in for the Unity engine: only what GPGsManager.cs calls. Sign-in goes to the
// play-games service stand-in in UM_GameServiceManager.cs.
using System;

namespace UnityEngine {
	public class MonoBehaviour {
		public string name;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Social {
		public static readonly LocalUser localUser = new LocalUser ();
	}

	public class LocalUser {
		public void Authenticate (Action<bool> callback) {
			callback (UM_GameServiceManager.Instance.SignIn ());
		}
	}
}
