// Stand-in for the Unity engine: time, input, logging, PlayerPrefs, the application, the screen and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Headless;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, fixedTime, unscaledTime, unscaledDeltaTime, realtimeSinceStartup, timeSinceLevelLoad;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = Engine.FrameTime;
		public static int frameCount;
		internal static void Reset() { time = deltaTime = fixedTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0; timeScale = 1; frameCount = 0; }
		/// <summary>
		/// fixedTime and timeSinceLevelLoad are never advanced here, so they stay at zero. In Unity
		/// both grow as the game runs. realtimeSinceStartup follows the simulated frame clock,
		/// while Unity gives wall-clock time.
		/// </summary>
		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Engine.FrameTime;
			unscaledTime += unscaledDeltaTime;
			realtimeSinceStartup = unscaledTime;
			deltaTime = Engine.FrameTime * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter,
		UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1, Mouse2
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressedNow = new HashSet<KeyCode>(), releasedNow = new HashSet<KeyCode>();
		internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); pressedNow.Clear(); releasedNow.Clear(); mousePosition = acceleration = Vector3.zero; }
		internal static void Press(KeyCode key) { pressedNow.Add(key); }
		internal static void Release(KeyCode key) { releasedNow.Add(key); }
		internal static void BeginFrame()
		{
			foreach (var k in pressedNow) { held.Add(k); down.Add(k); }
			foreach (var k in releasedNow) { held.Remove(k); up.Add(k); }
			pressedNow.Clear(); releasedNow.Clear();
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// Holding Mouse0 counts as one touch in this stub, whereas Unity's touchCount counts only
		/// real touches.
		/// </summary>
		public static int touchCount { get { return held.Contains(KeyCode.Mouse0) ? 1 : 0; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Engine.Report(e); }
	}

	/// <summary>PlayerPrefs kept in a file of the data folder, so that a second run continues the saved game.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> prefs = new Dictionary<string, JsonElement>();
		static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs.json"); } }
		internal static void Load()
		{
			prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
		}
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs)); }
		/// <summary>
		/// Every set writes the whole file at once. Unity keeps changes in memory until Save is
		/// called or the application quits.
		/// </summary>
		static void Set(string key, object value) { prefs[key] = JsonSerializer.SerializeToElement(value); Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { JsonElement e; return prefs.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out var v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { JsonElement e; return prefs.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { JsonElement e; return prefs.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (prefs.Remove(key)) Save(); }
		public static void DeleteAll() { prefs.Clear(); Save(); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		public static string loadedLevelName = "";
		public static int loadedLevel = -1;
		/// <summary>
		/// These are fixed values (Android, not editor, mobile), while Unity reports the platform
		/// it really runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static int targetFrameRate;
		public static bool runInBackground;
		public static string persistentDataPath { get { return Path.Combine(Engine.DataPath, "Android", "data", "game", "files"); } }
		public static string dataPath { get { return Engine.DataPath; } }
		/// <summary>From the setting GAME_INTERNET (lan or carrier); not reachable by default, as these machines have no internet.</summary>
		public static NetworkReachability internetReachability
		{
			get
			{
				switch ((Environment.GetEnvironmentVariable("GAME_INTERNET") ?? "").ToLowerInvariant())
				{
					case "lan": return NetworkReachability.ReachableViaLocalAreaNetwork;
					case "carrier": return NetworkReachability.ReachableViaCarrierDataNetwork;
					default: return NetworkReachability.NotReachable;
				}
			}
		}
		public static void LoadLevel(string name) { Engine.LoadScene(name); }
		public static void LoadLevel(int index) { Engine.LoadScene(Engine.SceneName(index)); }
		/// <summary>
		/// This only prints a line and the program keeps running, unlike Unity, where Quit closes
		/// the player.
		/// </summary>
		public static void Quit() { Console.WriteLine("[application] quit"); }
		public static void OpenURL(string url) { Console.WriteLine("[application] open " + url); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout;
		public static ScreenOrientation orientation;
	}
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			var registered = Engine.RegisteredResource(path);
			if (registered != null) return registered;
			var file = Path.Combine(Engine.ResourcesPath, path + ".json");
			if (File.Exists(file) && (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object)))
				return JsonAsset.Read(File.ReadAllText(file), path);
			if (type == typeof(Object) || type.IsAbstract) return null;
			// A path with no asset gives a new placeholder object named after the path, where
			// Unity's Resources.Load returns null.
			return Placeholder(type, path);
		}
		static Object Placeholder(Type type, string path)
		{
			Object o = type == typeof(GameObject) ? Engine.Asset(new GameObject(Path.GetFileName(path))) : (Object)Activator.CreateInstance(type, true);
			o.name = Path.GetFileName(path);
			return o;
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var dir = Path.Combine(Engine.ResourcesPath, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => JsonAsset.Read(File.ReadAllText(f), path + "/" + Path.GetFileNameWithoutExtension(f))).OfType<T>().ToArray();
		}
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path) }; }
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static void UnloadAsset(Object asset) { }
	}
}
