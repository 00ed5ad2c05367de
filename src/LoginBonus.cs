using UnityEngine;
using System;
using System.Collections.Generic;

// アプリ起動時のログインボーナス管理クラス
public class LoginBonus : MonoBehaviour {

	const int BONUS_PANTAMA_NUM = 10;//ぱんたまを付与する数

	// プロパティ
	public bool result{get; private set;}
	public int recentGotPantamaCount;//最近取得したぱんたまの数(日付がかわってない場合、常に0に)

	public bool isLoginChecking;

	// サーバから取得した時間
	private string serverTime;
	private bool isSererTimeChecking;

	// シングルトン
	public static LoginBonus Instance{get; private set;}
	private LoginBonus(){}

	private void Awake()
	{
		// A second instance destroys its own component and leaves Instance as it is.
		if (Instance != null) { Destroy(this); return; }
		Instance = this;
	}

	/// ログイン処理
	public System.Collections.IEnumerator Login()
	{
		result = false;
		recentGotPantamaCount = 0;
		isLoginChecking = true;

		// 前回の起動日時を取得
		DateTime lastUpdate = GetLastUpdate();

		// 前回起動日時とクライアント端末の現在日時を比較
		int clientDiff = DiffDate(lastUpdate, DateTime.Now);
		if (clientDiff <= 0) {
			isLoginChecking = false;
			yield break;
		}

		// サーバ取得時間
		yield return StartCoroutine("GetServerDateTime");

		while (isSererTimeChecking) {
			yield return null;
		}

		// Only the server time decides the grant; a changed device clock can at most trigger a
		// server check.
		DateTime now = DateTime.Parse (this.serverTime); // 現在日時をサーバから取得
		bool isReceive = DiffDate(lastUpdate, now) > 0;

		if( isReceive ) recentGotPantamaCount = BONUS_PANTAMA_NUM;
		else recentGotPantamaCount = 0;

		// ボーナス渡す + 時刻を保存
		if( isReceive ) 
		{
			PersonalData.playData.freePantama += BONUS_PANTAMA_NUM;
			// 最終更新日を現在の日付にする
			PersonalData.playData.SetLastLoginBonusUpdate( now );
			PersonalData.Instance.UpdateLoginDayCount();
		}
		result = isReceive;
		isLoginChecking = false;
		yield break;
	}

	/// 前回起動日時を取得
	private DateTime GetLastUpdate()
	{

		return PersonalData.playData.GetLastLoginBonusUpdate();
	}

	// サーバから時間取得
	private System.Collections.IEnumerator GetServerDateTime()
	{
		isSererTimeChecking = true;
		// Placeholder value, replaced when the server reply is read; kept on a failure, it grants nothing.
		this.serverTime = "0001-01-01 00:00:00";

		// リクエス生成
		RequestController req = RequestController.Create(Api.RequestApi.GetServerTime);

		// サーバ接続
		yield return StartCoroutine(req.SendRequest());

		// 失敗
		if(req.error) 
		{
			Debug.Log(string.Format("ErrorType: {0}\nFailed: {1}\n", req.errorType.ToString(), Api.SearchFailedLabel(req.apiFailedCode)));
			isSererTimeChecking = false;
			yield break;
		} 

		// データ更新
		ResponseGetServerTime res = JsonMapper.ToObject<ResponseGetServerTime>(req.result);

		// 時間取得
		serverTime = res.datetime;
		isSererTimeChecking = false;
	}

	/// <summary>
	/// Compares calendar days, not elapsed time. Example: 20240131 to 20240201 gives 70, still
	/// positive. Only the sign is used.
	/// </summary>
	private int DiffDate(DateTime from, DateTime to){
		return int.Parse( to.ToString("yyyyMMdd") ) - int.Parse( from.ToString("yyyyMMdd") );
	}

}
