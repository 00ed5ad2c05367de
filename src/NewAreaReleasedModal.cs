/*
 * Announces a newly released area: Start shows the name of the area that MadLevelHelper reports as
 * released but not yet notified. Submit saves that area as notified, plays a sound and closes.
 */
using UnityEngine;

public class NewAreaReleasedModal : BaseModal {

	[SerializeField]
	private UILabel areaNameLabel;

	private void Start () {
		base.Start();

		// なぜか真ん中にこないので、下げておく
		gameObject.transform.localPosition = new Vector3(0,34,0);

		int newReleasedArea = MadLevelHelper.GetNewReleasedAreaOfNonNotified(1);
		areaNameLabel.text = Area.getName(newReleasedArea);
	}
	
	private void Update () {
	}


	public void OnClickSubmit() {
		// 通知済みエリアとして保存しておく
		MadLevelHelper.SetNotifiedArea(MadLevelHelper.GetNewReleasedAreaOfNonNotified(1));
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");
		Close();
	}
}
