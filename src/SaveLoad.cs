/*
 * Stores PlayData in one encrypted file under the persistent data path and reads it back. Save
 * writes JSON plus an end marker. Load decrypts, cuts at the marker and parses, or returns a fresh
 * PlayData when no file exists.
 */
using UnityEngine;
using System.IO;

public static class SaveLoad
{
	const string prefsKeyName = "userData";
	const string fileName = "/userData";
	const string jsonTerminatedString = "[END]";

	public static string FilePath {
		get {
			return Application.persistentDataPath + fileName;
		}
	}

	public static bool Save(PlayData playData)
	{
		// The marker lets Load drop anything after the JSON once the text is decrypted.
		string json = JsonMapper.ToJson(playData) + jsonTerminatedString;
		Debug.Log("saved json: " + json);
		string encryptStr = Utils.encrypt(json);
		// FileMode.Create overwrites an existing save; BinaryWriter.Write stores the string with a
		// length prefix, which matches ReadString in Load.
		FileStream newFile = new FileStream(FilePath, FileMode.Create, FileAccess.Write);
		using (BinaryWriter writer = new BinaryWriter(newFile))
		{
			writer.Write(encryptStr);
			writer.Close();
		}
		Debug.LogWarning("SaveData Saved");
		return true;
	}

	public static PlayData Load()
	{
		PlayData playData;
		if (System.IO.File.Exists(Application.persistentDataPath + fileName))
		{
			FileStream currentFile = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
			using (BinaryReader reader = new BinaryReader(currentFile))
			{
				string encryptStr = reader.ReadString();
				string jsonStr = Utils.decrypt(encryptStr);
				int index = jsonStr.IndexOf(jsonTerminatedString);
				if (index >= 0) jsonStr = jsonStr.Substring(0, index);
				playData = JsonMapper.ToObject<PlayData>(jsonStr);
				reader.Close();
			}
			Debug.Log("SaveData Loaded");
		}
		else
		{
			playData = new PlayData();
			Debug.Log("SaveData NotFound");
		}

		return playData;
	}
}
