/*
 * Shows a gacha result. Initialize looks up the drawn character by ID, shows its name, and passes
 * the data and the new flag to the GachaGetCharacter component. Submit plays a sound and closes.
 */
using UnityEngine;

public class GachaModal : BaseModal {

	[SerializeField]
	private UILabel characterNameLabel;
	[SerializeField]
	private GameObject characterObjct;

	private void Start () {

		base.Start();
		// なぜか真ん中にこないので、下げておく
		gameObject.transform.localPosition = new Vector3(0,34,0);
	}
	
	private void Update () {
	}

	public void Initialize(int characterID, bool isNew) {
		// ガチャの抽選の結果取得したキャラクターIDを元に、キャラクターの情報を引っ張ってくる
		CharacterList characterData = PersonalData.Instance.GetCharaDataFromId(characterID);
		characterNameLabel.text = characterData.characterName;
		Debug.Log("キャラデータは:" + characterData.spriteName);
		
		var character = characterObjct.GetComponent<GachaGetCharacter>();
		character.Initialize(characterData, isNew);
	}

	public void OnClickSubmit() {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");
		Close();
	}
}
