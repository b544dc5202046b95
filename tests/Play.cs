using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene with the example's own builders, seeded and with prefs in memory, and drives it
/// with the start's commands; what the game prints is kept in Log.
/// </summary>
public static class Play
{
	public static List<string> Log = new List<string>();

	public static void Start(string scene, int seed = 1)
	{
		Engine.Reset(seed);
		Log = new List<string>();
		Engine.Print = Log.Add;
		Scenes.Register();
		Engine.LoadScene(scene);
	}

	/// <summary>Runs the commands in order, as typed at the start.</summary>
	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Commands.Run(command);
	}

	public static T Get<T>() { return Engine.FindObjects<T>(true).First(); }

	public static bool Logged(string text) { return Log.Any(line => line.Contains(text)); }

	/// <summary>Log lines since the mark, to see what one command did.</summary>
	public static List<string> Since(int mark) { return Log.Skip(mark).ToList(); }
}
