// Stand-in for Unity's runtime services (UnityEngine): Time, Application, Screen, PlayerPrefs (kept in
// a file), Input (set by the host), Resources (what the host registered), Debug (errors also to
// standard error, as in the player log), SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static float now, scale = 1;
		public static float time { get { return now; } }
		public static float timeScale { get { return scale; } set { scale = value; } }
		/// <summary>
		/// Unity's deltaTime is the measured time of the last frame; here it is fixed at timeScale
		/// over targetFrameRate, so 30 frames per second gives 1/30.
		/// </summary>
		public static float deltaTime { get { return scale / Application.targetFrameRate; } }
		internal static void Advance() { now += deltaTime; }
		internal static void Reset() { now = 0; scale = 1; }
	}

	public enum RuntimePlatform { Android, LinuxPlayer }
	public enum SystemLanguage { Chinese, English }

	public static class Application
	{
		static int frameRate = 30;
		/// <summary>
		/// Unity defaults to -1 and accepts it; here the default is 30 and a value of zero or less
		/// becomes 30.
		/// </summary>
		public static int targetFrameRate { get { return frameRate; } set { frameRate = value > 0 ? value : 30; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// Only prints the address, unlike Unity, which opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("[open " + url + "]"); }
	}

	public enum ScreenOrientation { AutoRotation }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480 here, unlike Unity, which reports the real window size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
		public static ScreenOrientation orientation;
	}

	public static class iPhoneSettings
	{
		public static bool screenCanDarken;
	}

	public static class iPhoneUtils
	{
		public static void Vibrate() { }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.VersionString; } }
	}

	public static class Debug
	{
		public static List<string> log = new List<string>();
		public static void Log(object message) { log.Add("" + message); if(log.Count > 1000) log.RemoveAt(0); }
		public static void LogError(object message) { Log(message); Console.Error.WriteLine(message); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.Resource(path); }
		public static void UnloadUnusedAssets() { }
	}

	// Saved in a file (UNITY_PLAYERPREFS names it) when a scene loads and when the program ends.
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store store;

		public static string Path
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return string.IsNullOrEmpty(p) ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OreDestiny", "PlayerPrefs.json") : p;
			}
		}
		static Store Data
		{
			get
			{
				if(store == null)
					store = File.Exists(Path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(Path)) : new Store();
				return store;
			}
		}
		public static void Save()
		{
			string dir = System.IO.Path.GetDirectoryName(Path);
			if(dir != "") Directory.CreateDirectory(dir);
			File.WriteAllText(Path, JsonSerializer.Serialize(Data));
		}
		public static void DeleteAll() { store = new Store(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int d) { int v; return Data.ints.TryGetValue(key, out v) ? v : d; }
		public static void SetInt(string key, int v) { Data.ints[key] = v; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float d) { float v; return Data.floats.TryGetValue(key, out v) ? v : d; }
		public static void SetFloat(string key, float v) { Data.floats[key] = v; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string d) { string v; return Data.strings.TryGetValue(key, out v) ? v : d; }
		public static void SetString(string key, string v) { Data.strings[key] = v; }
	}

	public enum KeyCode { Escape, A, D, S, W }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	// Keys are held by the host (the front end's "hold"); there is no touch screen.
	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		public static void Hold(string key) { key = key.ToLower(); if(held.Add(key)) down.Add(key); }
		public static void Release(string key) { held.Remove(key.ToLower()); }
		internal static void EndFrame() { down.Clear(); }
		public static bool GetKey(string key) { return held.Contains(key.ToLower()); }
		public static bool GetKey(KeyCode key) { return GetKey(key.ToString()); }
		public static bool GetKeyDown(string key) { return down.Contains(key.ToLower()); }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int i) { return touches[i]; }
	}
}
