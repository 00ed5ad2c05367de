// Stand-in for the MiniJSON-style helper Conversion.Json: encodes objects to JSON and decodes JSON to plain values, on LitJson.
using System.Collections.Generic;
using LitJson;

namespace Conversion
{
	public static class Json
	{
		public static string Encode(object obj) { return JsonMapper.ToJson(obj); }

		// Objects become Dictionary<string, object>, arrays List<object>, numbers long or double.
		public static object Decode(string json) { return Plain(JsonMapper.ToObject(json)); }

		static object Plain(JsonData d)
		{
			if (d == null) return null;
			if (d.IsObject) {
				var r = new Dictionary<string, object>();
				foreach (string k in d.Keys) r[k] = Plain(d[k]);
				return r;
			}
			if (d.IsArray) {
				var l = new List<object>();
				for (int i = 0; i < d.Count; i++) l.Add(Plain(d[i]));
				return l;
			}
			if (d.IsString) return (string)d;
			if (d.IsBoolean) return (bool)d;
			if (d.IsDouble) return (double)d;
			if (d.IsInt) return (long)(int)d;
			if (d.IsLong) return (long)d;
			return null;
		}
	}
}
