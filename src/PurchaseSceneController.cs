/*
 * Shows the player's pantama on the purchase scene and, once the server answers a user-info
 * request, asks PurchaseManager to resume any saved receipt. A failed request shows an error
 * modal, and closing it returns to stage select. Update polls the count every frame and rewrites
 * the label only when the count changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseSceneController : MonoBehaviour {
	public UILabel coinLabel;
	private int coin;

	// Use this for initialization
	void Start () {
      
        coin = PersonalData.playData.GetPantama();
        // Concatenating with an empty string turns the int into text.
        coinLabel.text = coin + string.Empty;
		StartCoroutine (CheckServerStatus ());
    }
	
	private IEnumerator CheckServerStatus() {
		RequestController req = RequestController.Create (Api.RequestApi.GetUserInfo);
		yield return StartCoroutine (req.SendRequest ());

		if (req.error) {
			GameObject errorModal = SingletonMonoBehaviour<ModalManager>.Instance.Open (Modal.ModalType.Error);
			errorModal.GetComponent<ErrorModal> ().Initialize (
				string.Format ("ErrorType: {0}\nFailed: {1}\n", req.errorType.ToString (), Api.SearchFailedLabel (req.apiFailedCode)),
				int.Parse (req.errorCode));
			errorModal.GetComponent<ErrorModal>().onCompleteClosed.Add(new EventDelegate(()=>{
                SingletonMonoBehaviour<LoadLevelManager>.Instance.LoadStageSelectScene();
			}));

			yield break;
		}
        // Resume runs 0.1 seconds later through Invoke, which calls the method by name.
        Invoke("CheckResume", 0.1f);
        
		yield return null;
	}

    private void CheckResume()
    {
        SingletonMonoBehaviour<PurchaseManager>.Instance.ResumePurchase();
    }

    void Update()
    {
        if (coin != PersonalData.playData.GetPantama())
        {
            coin = PersonalData.playData.GetPantama();
            coinLabel.text = coin + string.Empty;
        }
	}
}
