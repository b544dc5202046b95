using System;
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

	/// <summary>
	/// A new run in 03_GamePlay with the picks the title's picker makes, on this run's MgrApp
	/// (Engine.Reset destroys an earlier one); 0.6 s lets ResetDataCo set it up.
	/// </summary>
	public static Model_Player NewRun(int gun = 1, int item = 0, int seed = 1)
	{
		Start(GlobalDefines.SCENE_PLAY, seed);
		Singleton<MgrApp>.Instance.indexMainWeaponType = gun;
		Singleton<MgrApp>.Instance.indexSubWeaponType = item;
		Do("wait 0.6");
		return Get<Model_Player>();
	}

	public static MemoryPool Pool(string name) { return (MemoryPool)Commands.Inspect("Manager_MemoryPooling." + name); }

	public static List<GameObject> Active(MemoryPool pool) { return pool.Cast<GameObject>().ToList(); }

	/// <summary>An enemy from the pool of that index, spawned at x,y as Manager_Enermy spawns them.</summary>
	public static Model_Enermy Spawn(float x, float y, int pool)
	{
		List<GameObject> before = Active(Pool("poolEnermys." + pool));
		Do(FormattableString.Invariant($"call Manager_MemoryPooling.NewItem_EnermyIndex {x},{y} {pool}"));
		return Active(Pool("poolEnermys." + pool)).Except(before).Single().GetComponent<Model_Enermy>();
	}
}
