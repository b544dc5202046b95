using System;
using System.IO;

/// <summary>
/// The start: plays the game from typed or piped commands, from the logo scene on. Saved settings
/// stay in game.prefs beside the program between runs; --seed N makes a run repeatable.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		int seed = Environment.TickCount;
		int at = Array.IndexOf(args, "--seed");
		if (at >= 0 && at + 1 < args.Length) seed = int.Parse(args[at + 1]);
		Console.WriteLine(Commands.Help);
		Commands.Start(seed, Path.Combine(AppContext.BaseDirectory, "game.prefs"));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			if (!Commands.Run(line)) break;
		}
	}
}
