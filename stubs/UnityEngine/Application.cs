// Stand-in for the Unity engine: Application, Debug, PlayerPrefs, Screen, Input and the other static services.
// The data folder (persistentDataPath, PlayerPrefs) comes from the setting SLAMMER_DATA_DIR.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7,
		IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17
	}
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>The player runs as the Android build of the game.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static string unityVersion { get { return "5.6.0f3"; } }
		public static int targetFrameRate { get; set; } = 60;
		public static bool isShowingSplashScreen { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static bool QuitRequested { get; private set; }
		/// <summary>
		/// Only prints the address to standard output; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
		/// <summary>
		/// Only sets QuitRequested for the host to read; Unity closes the player.
		/// </summary>
		public static void Quit() { QuitRequested = true; }
		public static void CancelQuit() { QuitRequested = false; }

		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("SLAMMER_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "slammer-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		internal static void Log(string message, LogType type)
		{
			if (logMessageReceived != null) logMessageReceived(message, Environment.StackTrace, type);
		}
	}

	public static class Debug
	{
		/// <summary>Log lines go to standard error, where the screen that `show` prints does not mix with them.</summary>
		public static bool Quiet = Environment.GetEnvironmentVariable("SLAMMER_LOG") != "1";
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void Log(object message, Object context) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogError(object message, Object context) { Write(message, LogType.Error); }
		public static void LogException(Exception e) { Console.Error.WriteLine("[exception] " + e); Application.Log(e.Message, LogType.Exception); }
		static void Write(object message, LogType type)
		{
			if (!Quiet || type == LogType.Error) Console.Error.WriteLine("[" + type + "] " + message);
			Application.Log(message == null ? "Null" : message.ToString(), type);
		}
	}

	/// <summary>Kept in a file of the data folder, so a second start finds what the first saved.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int i = line.IndexOf('\t');
						if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
				return values;
			}
		}
		/// <summary>Forget what was read, so the next access reads the data folder again (a new start).</summary>
		public static void Reload() { values = null; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { string v; float f; return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// Set values stay in memory until Save; Unity also writes them when the player quits,
		/// which Quit here does not do.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in Values) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed portrait defaults that the host may set; Unity's width and height are read-only
		/// and report the real screen.
		/// </summary>
		public static int width { get; set; } = 750;
		public static int height { get; set; } = 1334;
		public static int sleepTimeout { get; set; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	/// <summary>Keys held this frame are set by the host from its commands.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
		public static bool multiTouchEnabled { get; set; }
		public static bool GetKey(KeyCode key) { return HeldKeys.Contains(key); }
	}

	public static class Resources
	{
		/// <summary>
		/// Frees nothing; the returned operation is already done.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		/// <summary>
		/// Gives a blank placeholder for any path; Unity returns null when no asset lies at that
		/// path.
		/// </summary>
		public static T Load<T>(string path) where T : Object { return (T)Asset.Blank(typeof(T), path); }
	}

	public static class Profiler
	{
		public static long usedHeapSize { get { return GC.GetTotalMemory(false); } }
	}
}
