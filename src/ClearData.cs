/*
 * Holds one shared set of stage-clear results (stage, stars now and before, pantama reward, newly
 * got character) that reward code fills in and other screens read. Init zeroes every field, and
 * the Is... methods compare the two star counts.
 */
using System;

/// <summary>
/// ステージクリア時に受け渡しするデータ
/// シングルトン
/// </summary>
public class ClearData
{
	public ClearData() { }

	static volatile ClearData uniqueInstance;
	static Object padLock = new Object();

	public static ClearData instance {
		get {
			// Lock-free fast path; the field is volatile, so once an instance is set, a fully
			// built one is seen here.
			if (uniqueInstance != null) {
				return uniqueInstance;
			}
				
			lock (padLock) {
				return uniqueInstance ?? (uniqueInstance = new ClearData ());
			}
		}
	}

	//ステージ情報
	public int Stage { get; set; }
	//今回星数
	public int StarCount { get; set; }
	//前回星数
	public int OldStarCount { get; set; }
	//ぱん玉数
	public int Pantama { get; set; }
	//新規に入手したキャラクターのID(-1は入手なし)
	public int NewGotCharacterId { get; set; }

	public void Init ()
	{
		this.Stage = 0;
		this.StarCount = 0;
		this.OldStarCount = 0;
		this.Pantama = 0;
		this.NewGotCharacterId = 0;
	}

	//初クリアの場合
	public bool IsFirstClear ()
	{
		return OldStarCount == 0;
	}

	//クリア記録が更新された場合
	public bool IsRecordUpdated ()
	{
		return OldStarCount < StarCount;
	}

	//3つ星クリアの場合
	public bool IsBestRecord ()
	{
		return StarCount >= MadLevelHelper.MAX_STAR_COUNT;
	}
}
