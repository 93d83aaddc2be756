// Stand-in for the Unity engine's static services (the engine is not here): Time (advanced by PlayerLoop.Step),
// Debug (standard output), Application (LoadLevel builds scenes the launcher registers), Screen, PlayerPrefs (kept in
// memory for the run), Input (fed by the text player), KeyCode, RuntimePlatform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Application
	{
		static readonly Dictionary<string, Action> s_Levels = new Dictionary<string, Action>();
		internal static string s_PendingLevel;
		internal static bool s_Quit;

		/// <summary>
		/// Always LinuxPlayer here, whatever the host; Unity reports the platform that is actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		// stand-in API: the launcher registers how each scene is built
		public static void RegisterLevel(string name, Action build) { s_Levels[name] = build; }

		public static void LoadLevel(string name) { s_PendingLevel = name; }

		internal static void BuildLevel(string name)
		{
			foreach (GameObject go in PlayerLoop.s_Roots.ToArray()) go.DestroyNow();
			Action build;
			if (s_Levels.TryGetValue(name, out build)) build();
			else Debug.LogError("Level '" + name + "' is not registered");
		}

		public static void Quit() { s_Quit = true; }

		/// <summary>
		/// Only prints the address; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// A plain stored value with no effect here; in Unity it controls when the device screen
		/// dims.
		/// </summary>
		public static int sleepTimeout { get; set; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { s_Values[key] = value; }
		public static void DeleteAll() { s_Values.Clear(); }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		internal static void PressKey(KeyCode key) { s_Down.Add(key); }
		internal static void ClearKeys() { s_Down.Clear(); }
	}
}
