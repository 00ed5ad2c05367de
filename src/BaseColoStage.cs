/*
 * Decides when a stage is cleared: every child clear zone must report isSwitching without a break
 * for requiredClearCount seconds, after which onStageClear is invoked. Update runs in three
 * phases, each gated by a flag. First it waits until every child ClearZoneSpawner has fired
 * onSpawned, then it collects the spawned BaseClearZone components once. After that, each frame
 * advances the timer, refreshes the countdown through the controller and tests for clearance.
 */
using UnityEngine;
using System.Collections.Generic;

// クリア条件を管理するクラス
public class BaseColoStage : MonoBehaviour {

    // ステージクリア時に呼び出される処理
    public delegate void OnStageClear();
    /// <summary>
    /// Starts as an empty delegate, so StageClear can invoke it without a null check.
    /// </summary>
    public OnStageClear onStageClear = delegate() { };

    // クリアゾーン
    List<BaseClearZone> ClearZones = new List<BaseClearZone>();
    /// <summary>
    /// Set true when counting begins; nothing sets it back to false.
    /// </summary>
    public bool isSwitching;

    // 広告アイコンを表示するか
    public bool isIconAdExists = true;

	// 左壁が生成されるか
	public bool leftWall = true;
	// 右壁が生成されるか
	public bool rightWall = true;
	// 下壁が生成されるか
	public bool bottomWall = true;
	
    public ColoGame controller;
    public string stageName;

	// 3つ星の境目
	public int border3Star = 1;
    // 2つ星の境目
	public int border2Star = 3;
    
    // クリアまでに必要な時間
    public float requiredClearCount = 0.1f;
    /// <summary>
    /// Seconds that all zones have been switching without a break; it returns to zero whenever any
    /// zone stops.
    /// </summary>
    private float count;
    private bool isCounting = false;

    private bool isLoadFinished;
    private bool isClearZoneSettingFinished;

	// 配置されているすべてのClearZoneSpawnerのロードが終わってるかどうかを管理するマップ
	private Dictionary<int, bool> clearZonesSpawned = new Dictionary<int, bool>();

    void Start() {
        SetUpClearZoneSpawner();
    }

	void Update() {
		if(!isLoadFinished) {
			CheckClearZonesSpawned();
			return;
		}

        // Zones are collected only after loading because they are children of the prefabs the
        // spawners create.
        if(!isClearZoneSettingFinished) {
            SetUpClearZone();
            return;
        }        

        Counting();
        UpdateCountView();
        TryStageClear();
	}

	/// <summary>
	/// With no spawners the map is empty, so isFinished stays true and loading completes on the
	/// first frame.
	/// </summary>
	private void CheckClearZonesSpawned() {
		bool isFinished = true;
		foreach (KeyValuePair<int, bool> pair in clearZonesSpawned) {
			if(!pair.Value) isFinished = false;
		}
		isLoadFinished = isFinished;
	}

	private void SetUpClearZoneSpawner() {		
		// 子からすべてのClearZoneSpawnerクラスを取得しマップに登録する
		ClearZoneSpawner[] clearZoneSpawners = GetComponentsInChildren<ClearZoneSpawner>();
		foreach(ClearZoneSpawner clearZoneSpawner in clearZoneSpawners) {			
			// The id is copied to a local so each lambda marks its own spawner's entry.
			int instanceId = clearZoneSpawner.GetInstanceID();
			clearZonesSpawned.Add(clearZoneSpawner.GetInstanceID(), false);
			clearZoneSpawner.onSpawned += () => { clearZonesSpawned[instanceId] = true; };
		}
	}

    private void SetUpClearZone() {      
        // 子からすべてのClearZoneクラスを取得しリストに登録する
        
        BaseClearZone[] BaseClearZones = GetComponentsInChildren<BaseClearZone>();
        foreach(BaseClearZone c in BaseClearZones) ClearZones.Add(c);
		isClearZoneSettingFinished = true;
    }

    void BeginCounting() {
        count = 0;
        isCounting = true;
        isSwitching = true;        
    }

    /// <summary>
    /// Stages needing under one second show no countdown. Example: with required 3 and count 0.5,
    /// the controller receives 2.5.
    /// </summary>
    void UpdateCountView() {
        if(requiredClearCount < 1) return;
        if(isCounting) {
            controller.UpdateCountView(requiredClearCount - count);
        } else {
            controller.HideCountView();
        }
    }

    /// <summary>
    /// If any zone is not switching, the timer resets. With no zones the check passes trivially and
    /// counting starts at once.
    /// </summary>
    void Counting() {
        bool isAllSwitching = true;
        foreach(BaseClearZone clearZone in ClearZones) {
            if(!clearZone.isSwitching) isAllSwitching = false;
        }
        if(!isAllSwitching) {
            CancelCounting();
            return;
        }
        if(!isCounting) {
            BeginCounting();
        }
        count += Time.deltaTime;
    }

    void CancelCounting() {
        count = 0;
        isCounting = false;
    }

    /// <summary>
    /// Checked on every frame, so each frame on which count is at or above requiredClearCount calls
    /// StageClear.
    /// </summary>
    void TryStageClear() {
        if(count >= requiredClearCount) StageClear();
    }

    void StageClear() {
        onStageClear();
    }
}
