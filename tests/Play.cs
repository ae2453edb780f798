using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static, as Unity's is: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does and feeds it the host's typed commands.</summary>
public static class Play {
	static string prefs;

	/// <summary>A launch, with the PlayerPrefs of the last one or a new file, run until the menu is open.</summary>
	public static string Launch(bool keepPrefs = false) {
		if (!keepPrefs) {
			prefs = Path.GetTempFileName();
		}
		PlayerPrefs.path = prefs;
		// As in a new process: Game's state is static and outlives the scenes of the last test.
		Game.gameOn = false;
		Scenes.Launch();
		return Run("wait 0.5");
	}

	/// <summary>What the game prints while it runs the commands.</summary>
	public static string Run(params string[] commands) {
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		foreach (string command in commands) {
			Program.Execute(command);
		}
		return output.ToString();
	}

	/// <summary>A launch and a one- or two-player match started, with both guys' first push made.</summary>
	public static string Start(string players) {
		return Launch() + Run("key Alpha" + players + " 0.1", "wait 0.2", "key UpArrow 0.1", "key W 0.1", "wait 0.6");
	}

	/// <summary>A point: a guy's torso in a zone, then the 3.4 s until the next round.</summary>
	public static string Point(string zone, string guy) {
		return Run("hit " + zone + " " + guy + "/Torso", "wait 3.5");
	}

	public static GameObject Find(string path) {
		return Scenes.Find(path);
	}

	public static T Get<T>(object target, string field) {
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}
}
