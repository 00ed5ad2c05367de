/*
 * Serializable save record: identifiers, pantama balances, owned and selected characters,
 * settings, ad counters and the last login-bonus time, plus an ExtraCount block. Its methods count
 * toward interstitial ads and convert the login-bonus time to and from text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class PlayData {
	public string UUID;
	public string UserHash;
	public string UserID = "0";
	public int selectedCharacter;
	public int freePantama;
	public int paidPantama;

	/// <summary>取得しているキャラクター一覧</summary>
	public List<int> myOwnCharacterList = new List<int>();
	/// <summary>クリア済みステージ一覧</summary>
	public List<string> completedStage = new List<string>();
	/// <summary>セーブ回数カウンター</summary>
	public int saveTime = 0;
	/// <summary>効果音がonか？</summary>
	public bool configSoundIsEnable = true;
	/// <summary>通知（fello）がonか？</summary>
	public bool configNotificationIsEnable = true;
	/// <summary>選択済みキャラクターリスト //キャラモーション用</summary>
	public List<int> myOwnUsedCaharacterList = new List<int>();
	/// <summary>最後にログインボーナスをupdateした日時</summary>
	public string lastLoinBonusUpdate = "2000/01/01 00:00:00";


	/// <summary>データ取得のみ</summary>
	public int GetPantama() {
		return freePantama + paidPantama;
	}

	private const int START_UP_INTERSTITIAL_EVERY_TIMES = 3;
	/// <summary>スタートアップでインタースティシャル出すカウンター</summary>
	public int untilStartupInterstitialShow;
	public bool ShowStartupInterstitial() {
		// The counter rises first, so with a limit of 3 the calls return false, false, true, and
		// the count restarts from 0.
		untilStartupInterstitialShow++;
		Debug.Log(untilStartupInterstitialShow);
		if(untilStartupInterstitialShow < START_UP_INTERSTITIAL_EVERY_TIMES) {
			return false;
		} else {
			untilStartupInterstitialShow = 0;
			return true;
		}
	}

	private const int RETRY_OR_NEXT_INTERSTITIAL_EVERY_TIMES = 4;
	/// <summary>RetryかNextでインタースティシャル出すカウンター</summary>
	public int untilRetryOrNextInterstitialShow;
	public bool ShowRetryOrNextInterstitial() {
		Debug.Log(untilRetryOrNextInterstitialShow);
		// This method only reads and resets the counter: it returns true once the counter reaches
		// 4 and sets it back to 0.
		if(untilRetryOrNextInterstitialShow < RETRY_OR_NEXT_INTERSTITIAL_EVERY_TIMES) {
			return false;
		} else {
			untilRetryOrNextInterstitialShow = 0;
			return true;
		}
	}

	public ExtraCount extraCount = new ExtraCount();

	public void SetLastLoginBonusUpdate(DateTime dateTime) {
		// Slashes are forced so the stored text parses the same however the date was formatted; it
		// uses the invariant culture on both sides.
		lastLoinBonusUpdate = dateTime.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace('-','/');
	}

	public DateTime GetLastLoginBonusUpdate() {
		// Hyphens become slashes before parsing with the invariant culture, matching what
		// SetLastLoginBonusUpdate writes.
		string lastLoginBonusUpdateFixedString = lastLoinBonusUpdate.Replace('-','/');

		Debug.Log("lastLoginBonusUpdated " + lastLoginBonusUpdateFixedString);

		return DateTime.Parse(lastLoginBonusUpdateFixedString, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>Advertisement useCase</summary>
	public bool IsAdvertisement = true;
}



/// <summary>
/// A new instance starts with a streak of 1, one app start, and a last login at the moment it is
/// created.
/// </summary>
[Serializable]
public class ExtraCount {
	/// <summary>連続ログイン日数</summary>
	public int successiveLoginDayCount = 1;
	/// <summary>日時の日までは比較用に覚えとく</summary>
	public DateTime lastLoginAt = DateTime.Now;

	/// <summary>起動回数</summary>
	public int applicationStartCount = 1;
}
