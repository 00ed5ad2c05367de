/*
 * Error modal: Initialize writes the message, and the error code when one is given, into two NGUI
 * labels; the close button plays a cancel sound and closes.
 */
using UnityEngine;

public class ErrorModal : BaseModal {

	public GameObject errorMessageLabelSet;
	public GameObject errorCodeLabelSet;

	private void Start () {
		base.Start();
	}
	
	private void Update () {
	}

	public void Initialize(string message, int? errorCode = null) {
		var errorMessageLabel = errorMessageLabelSet.GetComponent<UILabel>();
		var errorCodeLabel = errorCodeLabelSet.GetComponent<UILabel>();
		
		errorMessageLabel.text = message;
		// Without a code, the code label keeps the text it already had.
		if(errorCode != null)
		{
			errorCodeLabel.text = string.Format("{0}", errorCode);
		}
	}

	public void OnClickClose() {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_cancel");
		Close();
	}

}
