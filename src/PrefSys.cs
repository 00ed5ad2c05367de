/*
 * Holds PlayerPrefs key names as string fields and wraps PlayerPrefs with typed put, get, exists
 * and delete calls. Each put writes the value and saves immediately, and each get returns the
 * supplied default when the key is absent. The keys are readonly instance fields, so callers read
 * them through a PrefSys instance and pass them as labels.
 */
using UnityEngine;

public class PrefSys
{
	/// <summary>
	/// A const is implicitly static and compiled into callers, so it is read as PrefSys.test5
	/// without an instance, unlike the readonly fields.
	/// </summary>
	public const string test5 = "eee";   //外部からの呼出しOK

	public readonly string test = string.Empty;

	public readonly string lv = "lv";
	public readonly string money = "money";
	public readonly string power = "power";
	public readonly string stamina = "stamina";
	public readonly string syabon = "syabon";
	public readonly string friendPoint = "friendPoint";
	public readonly string jaraTime = "jaraTime";
	public readonly string osewaTime = "osewaTime";
	public readonly string bukuScale = "bukuScale";
	public readonly string exp = "exp";

	public readonly string maxexp = "maxexp";
	public readonly string item = "item";
	public readonly string getitem = "getitem";

	public readonly string userName = "userName";
	public readonly string syogo = "syogo";
	public readonly string syogoNow = "syogoNow";
	public readonly string syogoNameNow = "syogoNameNow";
	public readonly string rankNow = "rankNow";
	public readonly string pastSyogoNow = "pastSyogoNow";

	public readonly string trackflag = "trackflag";
	public readonly string gameWinCount1 = "gameWinCount1";
	public readonly string gameWinCount2 = "gameWinCount2";
	
	public readonly string homooColor = "homooColor";

	public readonly string minute = "minute";
	public readonly string hour = "hour";
	public readonly string day = "day";
	
	public readonly string sendData = "sendData";

	public readonly string uuid = "uuid";

	public readonly string coinReceipt = "coinReceipt";

	public readonly string announce = "announce";
	public readonly string announceText = "announceText";
	
	public readonly string checkIntroduce = "checkIntroduce";
	
	//チュートリアルの確認
	public readonly string tutorial1 = "tutorial1";
	public readonly string tutorial2 = "tutorial2";
	public readonly string tutorial3 = "tutorial3";
	public readonly string tutorial4 = "tutorial4";
	public readonly string tutorial5 = "tutorial5";
	public readonly string tutorial6 = "tutorial6";
	
	public readonly string shokai = "shokai";
	public readonly string kidou = "kidou";
	
	public readonly string april = "april";
	public readonly string itemkidou = "itemkidou";

	public readonly string accessToken = "accessToken";
	public readonly string accessTokenSecret = "accessTokenSecret";

	public readonly string fbToken = "fbToken";
	public readonly string fbExpires = "fbExpires";

	public readonly string volume = "volume";

	public readonly string dectime = "dectime";

	public readonly string homo_width = "homo_width";
	public readonly string homo_height = "homo_height";

	public readonly string versionInfo = "versionInfo";
	public readonly string pastVerNo = "pastVerNo";
	public readonly string pastInfo = "pastInfo";

	public readonly string LvChap = "LvChap";

	public readonly string BGflg = "BGflg";

	/// <summary>
	/// The stored key is the literal on the right, not the field name; changing any literal leaves
	/// earlier saved values under the old key.
	/// </summary>
	public readonly string bluetooth = "buletooth";

	/// <summary>
	/// These plain public fields can be reassigned, while the readonly ones are fixed once an
	/// instance is constructed.
	/// </summary>
	public string test1 = "aaa";//インスペクタ上で表示変更用
	public string test2 = "bbb";

	public readonly string test3 = "ccc";
	public readonly string test4 = "ddd"; //外部からの呼出しOK
	private static PlayerPrefs pref;//export用
	private static PlayerPrefs sys;

	public void putint(string label, int put)
	{
		// Calling PlayerPrefs.Save after each write flushes to storage at once rather than at
		// quit.
		PlayerPrefs.SetInt(label, put);
		PlayerPrefs.Save();
	}
	public void putstring(string label, string put)
	{
		PlayerPrefs.SetString(label, put);
		PlayerPrefs.Save();
	}
	public void putfloat(string label, float put)
	{
		PlayerPrefs.SetFloat(label, put);
		PlayerPrefs.Save();
	}

	//獲得
	public int getint(string label, int def)
	{
		// Returns def when the label has no stored value.
		return PlayerPrefs.GetInt(label, def);
	}
	public string getstring(string label, string def)
	{
		return PlayerPrefs.GetString(label, def);
	}
	public float getfloat(string label, float def)
	{
		return PlayerPrefs.GetFloat(label, def);
	}

	//存在
	public bool exists(string label)
	{
		return PlayerPrefs.HasKey(label);
	}

	//削除
	public void delete(string label)
	{
		// Unlike the put methods, no Save follows, so the removal is written at the next
		// PlayerPrefs save.
		PlayerPrefs.DeleteKey(label);
	}
}
