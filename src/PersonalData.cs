/*
 * Central access to the player's save data and the shared CommonResources asset. PlayData is
 * loaded lazily through SaveLoad on first use and seeded with the initially owned characters; the
 * resources asset is loaded once from Resources. On top of these it provides identifiers, pantama
 * totals, character ownership and lookups, settings toggles and the login streak. Some members are
 * instance methods reached through the lazily created Instance, the rest are static, and all share
 * the same static state.
 */
using UnityEngine;
using System;
using System.Linq;
public class PersonalData {
	/// <summary>
	/// Free plus paid pantama must reach this amount; for example, 20 free plus 10 paid equals 30,
	/// which is enough.
	/// </summary>
	public const int needPantamaForDrawGacha = 30;

	private static CommonResources m_CommonResources;

	private static PersonalData m_Instance = null;
	public static PersonalData Instance
	{
		get {
			if(m_Instance == null)
			{
				m_Instance = new PersonalData();
			}
			return m_Instance;
		}
	}

	private static PlayData m_PlayData;

	/// <summary>データの初期化</summary>
	public static void Renew(){
		// Installs a fresh PlayData without loading through SaveLoad and without running
		// myOwnCharacterListInit.
		m_PlayData = new PlayData();
	}

	public static PlayData playData {
		get {
			if(m_PlayData == null) {
				m_PlayData = SaveLoad.Load();
				Debug.Log("new PlayData Create");
				// Seeding runs after every load, so initial characters missing from a loaded save
				// are added.
				myOwnCharacterListInit();
			}

			return m_PlayData;
		}
	}

	public static CharacterList characterData {
		get {
			// If the selected ID is not found, the first initial character is returned instead;
			// the result is null when neither exists.
			var chara = commonResources.characterList.Find(find => find.id == playData.selectedCharacter);
			if(chara == null)
			{
				// キャラデーが存在しない場合（データ消えてる）はデフォキャラ渡す
				chara = commonResources.characterList.FirstOrDefault<CharacterList>(item => item.isOwnInitialState);
			}
			return chara;
		}
	}
	
	public static PurchaseList GetPurchaseListForId(int id)
	{
		return commonResources.purchaseList.Find(find => find.id == id);
	}

	public static CommonResources commonResources {
		get {
			if(m_CommonResources == null)
			{
				m_CommonResources = Resources.Load<CommonResources>("CommonResources");
			}

			return m_CommonResources;
		}
	}

	// Garade受け渡し用
	public static string UserID {
		get {
			return playData.UserID;
		}
	}

	public static string UUID {
		get {
			if(playData.UUID == null)
			{
				// Generated once and kept in PlayData, so later reads return the same value.
				playData.UUID = Guid.NewGuid().ToString();
			}
			Debug.Log("UUID:" + playData.UUID);
			return playData.UUID;
		}
	}

	public static string UserHash {
		get {
			if(playData.UserHash == null)
			{
				// Built once by passing the stored UUID plus Config.SECURITY_SALT to Utils.Md5,
				// then cached. It reads playData.UUID directly, not through the UUID property that
				// creates it.
				playData.UserHash = string.Format("{0}", Utils.Md5(playData.UUID + Config.SECURITY_SALT));
				Debug.Log("userHash created");
			}
			
			return playData.UserHash;
		}
	}

	//保持しているパンダマの総数
	public static int myOwnPantamaNums {
		get {
			return playData.freePantama + playData.paidPantama;
		}
	}
	
	//保持パンダマ数が、ガチャ必要パンダマ数以上かを判定する
	public static bool isAvailableDrawGacha{
		get{
			return myOwnPantamaNums >= needPantamaForDrawGacha;
		}
	}

	/// <summary>userIDを登録する</summary>
	public static void RegisterUserID(string userID) {
		Debug.Log("UserID未登録: " + userID);
		playData.UserID = userID;
	}

	/// <summary>
	///myOwnCharacterList初期状態
	///デフォルトで保有しているキャラクターのidは、CommonResources/caharacterListで
	///「isOwnInitialState = trueとする」
	///キャラクターオブジェクトを持ているアチーブメント等を取得時はここに入力して管理する
	///却下案：CharacterList.csでの入力はフラグメント化しやすく、アクセスしにくい
	/// </summary>
	public static void myOwnCharacterListInit(){
		commonResources.characterList.ForEach(find => {
			if(find.isOwnInitialState)
			{
				// Each initial character goes into both the owned and the used list, and IDs
				// already present are skipped, so repeated runs add no duplicates.
				if(!playData.myOwnCharacterList.Contains(find.id))
				{
					playData.myOwnCharacterList.Add(find.id);
				}
				if(!playData.myOwnUsedCaharacterList.Contains(find.id)) {
					playData.myOwnUsedCaharacterList.Add(find.id);
				}
			}
		});
	}

	public static void myOwnCharacterListUpdate(int id) {
		if(!playData.myOwnCharacterList.Contains(id))
		{
			playData.myOwnCharacterList.Add(id);
		} else {
			Debug.Log("既に取得済みのキャラクターです");
		}
	}
	
	public static bool HasCharacter(int id) {
		return playData.myOwnCharacterList.Contains(id);
	}

	public static bool ExistsNonUsedCharacter() {
		// Compares list sizes only: true when more characters are owned than have ever been
		// selected.
		return playData.myOwnCharacterList.Count > playData.myOwnUsedCaharacterList.Count;
	}
    
	public static AtlasList GetAtlasListFromId(int id)
	{
		return commonResources.atlasList.Find(find => find.atlasID == id);
	}
	
	//無料パンダマ消費
	public static void ConsumeFreePantama(int freePantamaNum){
		// No balance check happens here; the value is simply subtracted.
		playData.freePantama -= freePantamaNum;
	}
	//有料パンダマ消費
	public static void ConsumePaidPantama(int PaidPantamaNum){
		playData.paidPantama -= PaidPantamaNum;
	}

	public void CharacterSelect(int id) {
		playData.selectedCharacter = id;
		//選択済みキャラクターリストに登録されていなければ登録する
		if(!playData.myOwnUsedCaharacterList.Contains(id))
		{
			playData.myOwnUsedCaharacterList.Add(id);
		}
	}

	public CharacterList GetCharaDataFromId(int id)
	{
		return commonResources.characterList.Find(find => find.id == id);
	}

	#region Settings
	public void SwitchConfigSoundIsEnable() {
		playData.configSoundIsEnable = !playData.configSoundIsEnable;
		var audio = SingletonMonoBehaviour<AudioManager>.Instance;
		// Sound effects and BGM share one setting; both flags take the toggled value before
		// AudioManager applies it.
		audio.isSEEnable = audio.isBGMEnable = playData.configSoundIsEnable;
		audio.SetUpSoundIsEnable();
	}

	public void SwitchConfigNotificationIsEnable() {
		playData.configNotificationIsEnable = !playData.configNotificationIsEnable;
		SingletonMonoBehaviour<FelloPushManager>.Instance.SetNotificationsEnabled(playData.configNotificationIsEnable);
	}
	#endregion

	public bool UpdateLoginDayCount() {
		bool doContinue = false;
		
		var now = DateTime.Now;
		// Dates are compared as yyyyMMdd integers, so the time of day is ignored. A last login
		// dated yesterday extends the streak and returns true. Any other date, including today,
		// resets the streak to 1 and returns false. Either way the current time becomes the last
		// login.
		int yesterday = int.Parse(now.AddDays(-1).ToString("yyyyMMdd"));
		if(yesterday == int.Parse(playData.extraCount.lastLoginAt.ToString("yyyyMMdd"))) {
			// +1Day
			playData.extraCount.successiveLoginDayCount++;
			doContinue = true;
		}
		else playData.extraCount.successiveLoginDayCount = 1;
		// 初期化と今日のデータへの更新
		playData.extraCount.lastLoginAt = now;
		return doContinue;
	}
    
}
