/*
 * Announces a newly obtained character. Start reads ClearData's NewGotCharacterId, shows the
 * character's name, initializes the SelectingCharacter component with its data and starts the
 * Bound animation. Submit plays a sound and closes.
 */
using UnityEngine;

public class NewCharacterGetModal : BaseModal {

	[SerializeField]
	private UILabel CharacterNameLabel;
	[SerializeField]
	private GameObject CharacterObjct;


	private void Start () {

		base.Start();
		// なぜか真ん中にこないので、下げておく
		gameObject.transform.localPosition = new Vector3(0,34,0);
		CharacterList characterData = PersonalData.Instance.GetCharaDataFromId(ClearData.instance.NewGotCharacterId);
		CharacterNameLabel.text = characterData.characterName;

		var characterObject = CharacterObjct.GetComponent<SelectingCharacter>();
		characterObject.Initialize(characterData);
		characterObject.SetAnimation(BaseCharacterAnimation.AnimationType.Bound);
	}
	
	private void Update () {
	}

	public void OnClickSubmit() {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");
		Close();
	}
}
