// The engine's part: makes the component, starts it, then calls its methods as the game's
// buttons and events do, one line of standard input each: a method's name and its argument.
using System;
using System.Linq;
using System.Reflection;

public static class Program {
	public static void Main () {
		var manager = new GPGsManager { name = "GPGsManager" };
		Call (manager, "Start");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Call (manager, line);
		}
	}

	public static void Call (GPGsManager manager, string line) {
		var words = line.Split (' ', 2);
		var method = typeof (GPGsManager).GetMethod (words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (method == null) {
			Console.WriteLine ("Unknown method: " + words[0]);
			return;
		}
		method.Invoke (manager, method.GetParameters ().Select (p => Convert.ChangeType (words[1], p.ParameterType)).ToArray ());
	}
}
