/*
 * Login bonus modal: Start shows LoginBonus's recently obtained pantama count, and submit plays a
 * sound and closes.
 */
using UnityEngine;

public class LoginBonusModal : BaseModal {

	[SerializeField]
	private UILabel pantamaLabel;

	private void Start () {

		base.Start();
		// なぜか真ん中にこないので、下げておく
		gameObject.transform.localPosition = new Vector3(0,34,0);
		// ガチャで使用するパンダマの情報を取得する
		pantamaLabel.text = LoginBonus.Instance.recentGotPantamaCount.ToString();
	}
	
	private void Update () {
	}

	public void OnClickSubmit() {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");
		Close();
	}
}
