/*
 * Settings modal that shows the paid and free pantama balances and the bundle version, with
 * buttons for the policy and inquiry pages. It overrides Open and Close to skip the base scale
 * tweens.
 */
using UnityEngine;

public class SettingsModal : BaseModal {

	[SerializeField]
	private UILabel paidCoinLabel;
	[SerializeField]
	private UILabel freeCoinLabel;

	[SerializeField]
	private UILabel versionLabel;

	private void Start () {
		base.Start();
		// なぜか真ん中にこないので、下げておく
		gameObject.transform.localPosition = new Vector3(0,45,0);
		Initialize();
	}

	private void Initialize() {

		paidCoinLabel.text = string.Format("{0}", PersonalData.playData.paidPantama);
		freeCoinLabel.text = string.Format("{0}", PersonalData.playData.freePantama);
		versionLabel.text = BundleVersion.getBundleVersion;
	}
	
	private void Update () {
	}

	public override void Open() {
		// SettingModalを開くときはアニメーションなし
	}

	/// <summary>
	/// Calls OnCompleteClosed directly, so teardown happens immediately and isClosed is not set.
	/// </summary>
	public override void Close() {
		// ControllerのPlayButtonSEとかのイベントで送られるので、ここも統合してClose()使ってるときはSEなしってのも検討したけど、
		// 微妙だったのでココで。
		// 仕組み上使いやすそう。
		
		OnCompleteClosed();
	}


	public void OnClickClose() {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_cancel");
		Close();
	}

	public void OnClickUserPolicy() {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");
		Application.OpenURL(Config.Get("Url", "Policy"));
	}

	public void OnClickInquiry() {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");

		//user_idを末尾につけるようご指示があったため、修正
		string url = string.Format("{0}?user_id={1}&mode=init", Config.Get("Url", "Inquiry"), PersonalData.UserID);
		Debug.Log("お問い合せURL:" + url);

		Application.OpenURL(url);
	}

	private void OnDestroy () {
	}

}
