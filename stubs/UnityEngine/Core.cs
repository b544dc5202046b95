// Stand-in for the Unity engine's services (UnityEngine): Time, Debug, PlayerPrefs, Input,
// Application, Screen, LayerMask, Resources and SceneManager, with the members the scripts call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeValue, unscaledValue;
		internal static float fixedAccumulator;
		internal static bool inFixedStep;
		static float frameDelta;

		/// <summary>0 stops scaled time: waits, fixed steps and tweens.</summary>
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }

		public static float time { get { return (float)timeValue; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float smoothDeltaTime { get { return frameDelta; } }

		internal static void Advance(float realSeconds)
		{
			frameCount++;
			unscaledValue += realSeconds;
			frameDelta = realSeconds * timeScale;
			timeValue += frameDelta;
		}

		internal static void Reset()
		{
			timeValue = unscaledValue = 0;
			fixedAccumulator = frameDelta = 0;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Engine.Print("warning: " + message); }
		public static void LogError(object message) { Engine.Print("error: " + message); }
		public static void LogException(Exception exception) { Engine.Print("error: " + exception); }
	}

	/// <summary>Saved settings, in memory, or in a file between runs once UseFile names one.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string path;

		public static void UseFile(string file) { Reset(file); }

		internal static void Reset(string file)
		{
			values.Clear();
			path = file;
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] cells = line.Split('\t');
				if (cells.Length == 3) values[cells[1]] = cells[0] == "i" ? (object)int.Parse(cells[2]) : cells[2];
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void SetString(string key, string value) { values[key] = value; Save(); }

		public static void Save()
		{
			if (path == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in values)
				lines.Add((pair.Value is int ? "i" : "s") + "\t" + pair.Key + "\t" + pair.Value);
			File.WriteAllLines(path, lines);
		}
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		/// <summary>True in each frame the key is held.</summary>
		public static bool GetKey(KeyCode key) { return Engine.keysHeld.Contains(key); }
	}

	public static class Application
	{
		public static void Quit()
		{
			Engine.Print("quit");
			Engine.QuitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	/// <summary>Layers by name, as the project's settings list them: new names get the next free user layer.</summary>
	public static class LayerMask
	{
		static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layerName)
		{
			if (!layers.Contains(layerName)) layers.Add(layerName);
			return layers.IndexOf(layerName);
		}
	}

	/// <summary>Art and sound loaded by path: the art is not in this project, so each is a blank placeholder named after the file.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			Object asset;
			if (!loaded.TryGetValue(path, out asset))
			{
				asset = (Object)Activator.CreateInstance(typeof(T), true);
				asset.name = Path.GetFileName(path);
				loaded[path] = asset;
			}
			return asset as T;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads the named scene at the end of this frame.</summary>
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
	}
}
