// Stand-in for Mad Level Manager (namespace MadLevelManager): level configuration, level loading, the level profile, the grid of level icons and the root/sprite/text nodes.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace MadLevelManager
{
	// The levels of the game, read from Resources/MadLevelConfiguration.json.
	public static class MadLevelConfiguration
	{
		public class Level
		{
			public string name;
			public string sceneName;
			public string arguments;
			public string type;
			public bool locked;
			public int group;
		}

		static List<Level> levels;

		public static List<Level> Levels {
			get {
				if (levels == null) {
					string path = Path.Combine(AppContext.BaseDirectory, "Resources", "MadLevelConfiguration.json");
					levels = LitJson.JsonMapper.ToObject<List<Level>>(File.ReadAllText(path));
				}
				return levels;
			}
		}

		public static Level Find(string levelName)
		{
			Level l = Levels.Find(x => x.name == levelName);
			if (l == null) throw new ArgumentException("Level " + levelName + " not found");
			return l;
		}
	}

	public static class MadLevel
	{
		static MadLevelConfiguration.Level current;

		// The level last loaded while its scene is the current one; otherwise the first level on the current scene.
		static MadLevelConfiguration.Level Current {
			get {
				if (current != null && current.sceneName == Engine.CurrentScene) return current;
				return MadLevelConfiguration.Levels.Find(x => x.sceneName == Engine.CurrentScene);
			}
		}

		public static string arguments { get { return Current != null ? Current.arguments : ""; } }

		public static string currentLevelName { get { return Current != null ? Current.name : null; } }

		public static void LoadLevelByName(string levelName)
		{
			current = MadLevelConfiguration.Find(levelName);
			Engine.LoadScene(current.sceneName);
		}

		public static void ReloadCurrent() { LoadLevelByName(currentLevelName); }
	}

	// Level properties kept in PlayerPrefs under "mad_<level>_<property>".
	public static class MadLevelProfile
	{
		static string Key(string levelName, string property) { return "mad_" + levelName + "_" + property; }

		public static bool GetLevelBoolean(string levelName, string property) { return PlayerPrefs.GetInt(Key(levelName, property), 0) == 1; }

		public static void SetLevelBoolean(string levelName, string property, bool val) { PlayerPrefs.SetInt(Key(levelName, property), val ? 1 : 0); }

		public static string GetLevelString(string levelName, string property, string defaultValue) { return PlayerPrefs.GetString(Key(levelName, property), defaultValue); }

		public static void SetLevelString(string levelName, string property, string val) { PlayerPrefs.SetString(Key(levelName, property), val); }

		public static bool IsLocked(string levelName)
		{
			return PlayerPrefs.GetInt(Key(levelName, "locked"), MadLevelConfiguration.Find(levelName).locked ? 1 : 0) == 1;
		}

		public static void SetLocked(string levelName, bool locked) { SetLevelBoolean(levelName, "locked", locked); }

		public static bool IsCompleted(string levelName) { return GetLevelBoolean(levelName, "completed"); }

		public static void SetCompleted(string levelName, bool completed) { SetLevelBoolean(levelName, "completed", completed); }

		public static List<string> GetLevelNames()
		{
			return MadLevelConfiguration.Levels.FindAll(l => l.type == "Level").ConvertAll(l => l.name);
		}

		public static void Save() { PlayerPrefs.Save(); }
	}

	// Shows one icon per level on Start: a child named after the level.
	public class MadLevelGridLayout : MonoBehaviour
	{
		public bool dragEnabled = true;

		void Start()
		{
			foreach (string levelName in MadLevelProfile.GetLevelNames()) {
				GameObject go = new GameObject(levelName);
				go.transform.SetParent(transform, false);
				go.AddComponent<MadLevelIcon>().levelName = levelName;
			}
		}

		public void DisableDrag() { dragEnabled = false; }

		public void EnableDrag() { dragEnabled = true; }
	}

	public class MadLevelIcon : MonoBehaviour
	{
		public string levelName;

		public bool locked { get { return MadLevelProfile.IsLocked(levelName); } }

		// A tap loads the level unless it is locked.
		public void OnTap()
		{
			if (!locked) MadLevel.LoadLevelByName(levelName);
		}
	}

	public class MadRootNode : MonoBehaviour
	{
		public enum ResizeMode { PixelPerfect, FixedSize }

		public ResizeMode resizeMode;
		public int manualHeight = 720;
		public int maximumHeight = 2000;

		// The world point of a normalized screen position (0..1).
		public Vector3 ScreenGlobal(float x, float y)
		{
			Camera c = Camera.main;
			if (c == null) return new Vector3(x, y, 0);
			return c.ScreenToWorldPoint(new Vector3(x * Screen.width, y * Screen.height, 0));
		}
	}

	public class MadSprite : MonoBehaviour
	{
		public Texture2D texture;
	}

	public class MadText : MonoBehaviour { }
}
