/*
 * Thin wrapper that leaves all conversion to LitJson. Before that, it registers extra conversions:
 * floats are written as doubles, doubles are read into float fields and Int32 values are read into
 * long fields.
 */
using System;
using UnityEngine;
using LitJson;

public class JsonMapper : MonoBehaviour {

	/// <summary>
	/// Runs before the first ToObject or ToJson call through this class, so the registrations are
	/// always in place.
	/// </summary>
	static JsonMapper() {
		LitJson.JsonMapper.RegisterExporter ((ExporterFunc<float>)((obj, writer) => {
			writer.Write(Convert.ToDouble(obj));
		}));

		LitJson.JsonMapper.RegisterImporter((ImporterFunc<double, float>)(input => Convert.ToSingle(input)));
		LitJson.JsonMapper.RegisterImporter((ImporterFunc<Int32, Int64>)(input => Convert.ToInt64(input)));
	}

	// 変換方法は全て LitJson に任せる
	public static T ToObject<T>(String json)
	{
		return LitJson.JsonMapper.ToObject<T>(json);
	}

	public static String ToJson(object obj) 
	{
		return LitJson.JsonMapper.ToJson(obj);
	}
}
