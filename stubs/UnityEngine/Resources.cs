// Stand-in for the Unity engine (UnityEngine): Resources.Load over the host's registered assets and JSON data assets.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		public static Object Load(string path) => Engine.assets.TryGetValue(path, out var a) ? a : null;

		public static T Load<T>(string path) where T : Object
		{
			var a = Load(path);
			if (a is T t) return t;
			if (a is GameObject g && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(Object)g.GetComponent(typeof(T));
			if (a != null || !typeof(ScriptableObject).IsAssignableFrom(typeof(T))) return null;
			// Unlike Unity, a ScriptableObject not yet registered is read from a JSON file under
			// the program folder and then cached.
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			var o = (T)LitJson.JsonMapper.ToObject(File.ReadAllText(file), typeof(T));
			o._name = Path.GetFileName(path);
			Engine.assets[path] = o;
			return o;
		}
	}
}
