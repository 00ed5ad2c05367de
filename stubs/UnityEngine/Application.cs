// Stand-in for the Unity engine (UnityEngine): Application, Screen, Time, Input, PlayerPrefs, Debug, Handheld, SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;

namespace UnityEngine
{
	public sealed class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName => Engine.CurrentScene;
		public static AsyncOperation LoadLevelAsync(string levelName) => Engine.LoadAsync(levelName);
		/// <summary>
		/// Only logs the address here; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

		// The folder comes from GAME_DATA_DIR (read at each access), "<current dir>/data" when unset.
		public static string persistentDataPath
		{
			get
			{
				var d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(d)) d = Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(d);
				return d;
			}
		}
		public static string temporaryCachePath => Directory.CreateDirectory(persistentDataPath + "/cache").FullName;
	}

	public sealed class Screen
	{
		/// <summary>
		/// Fixed unless the host sets them here; Unity reports the real screen or window size.
		/// </summary>
		public static int width { get; internal set; } = 1136;
		public static int height { get; internal set; } = 640;
	}

	public sealed class Time
	{
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

	public sealed class Input
	{
		public static Vector3 mousePosition => Engine.pointer;
		/// <summary>
		/// A held pointer counts as one touch here, unlike Unity, where the mouse adds none.
		/// </summary>
		public static int touchCount => Engine.down ? 1 : 0;
		public static bool GetMouseButton(int button) => button == 0 && Engine.down;
		public static bool GetMouseButtonDown(int button) => button == 0 && Engine.pDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && Engine.pUp;
		public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
	}

	// Kept in persistentDataPath/PlayerPrefs.json; values carry a type letter (i, f, s).
	public class PlayerPrefs
	{
		internal static Dictionary<string, string> data;
		static string dir;
		static string File_ => Path.Combine(dir, "PlayerPrefs.json");
		static Dictionary<string, string> D
		{
			get
			{
				var d = Application.persistentDataPath;
				if (data == null || d != dir)
				{
					dir = d;
					data = File.Exists(File_) ? JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(File_)) : new Dictionary<string, string>();
				}
				return data;
			}
		}
		static string Get(string key, char type) => D.TryGetValue(key, out var v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;
		public static void SetInt(string key, int value) => D[key] = "i" + value.ToString(CultureInfo.InvariantCulture);
		public static void SetFloat(string key, float value) => D[key] = "f" + value.ToString("R", CultureInfo.InvariantCulture);
		public static void SetString(string key, string value) => D[key] = "s" + value;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static bool HasKey(string key) => D.ContainsKey(key);
		public static void DeleteKey(string key) => D.Remove(key);
		public static void DeleteAll() => D.Clear();
		/// <summary>
		/// Only this call writes the file here; Unity also saves on quit.
		/// </summary>
		public static void Save()
		{
			var json = JsonMapper.ToJson(D);
			File.WriteAllText(File_, json);
		}
	}

	public sealed class Debug
	{
		/// <summary>
		/// Always false here, unlike Unity's editor and development builds.
		/// </summary>
		public static bool isDebugBuild => false;
		public static void Log(object message) => Write(message);
		/// <summary>
		/// Warnings and errors print here like plain logs, with no severity kept.
		/// </summary>
		public static void LogWarning(object message) => Write(message);
		public static void LogError(object message) => Write(message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		static void Write(object message)
		{
			var s = message?.ToString() ?? "Null";
			Engine.Log.Add(s);
			Console.Out.WriteLine(s);
		}
	}

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	public class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	public sealed class SystemInfo
	{
		// A GUID kept in persistentDataPath/device-id, made on first use.
		public static string deviceUniqueIdentifier
		{
			get
			{
				var f = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString());
				return File.ReadAllText(f).Trim();
			}
		}
	}
}
