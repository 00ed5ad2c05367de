/*
 * Runs in-app purchases across scenes. It starts store purchases through Binding, receives the
 * store's receipt through the StoreKitManager_CallBack methods, saves that receipt, and verifies
 * it with the server before adding paid pantama. The saved receipt is deleted only when the server
 * grants the item or reports it can be dropped, so ResumePurchase can resend an interrupted one.
 * isTriggered and the activity indicator mark a purchase in progress until FinishPurchase, which
 * also fires onFinished once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseManager : SingletonDontDestroyOnLoadMonoBehaviour<PurchaseManager>
{
	private string defaultName;
    private string productID;
	public delegate void OnFinished();
	/// <summary>
	/// Starts as an empty delegate so it can be invoked without a null check; FinishPurchase resets
	/// it after each call.
	/// </summary>
	public OnFinished onFinished = delegate {};
    private bool isTriggered = false;
    private PrefSys pref = new PrefSys();


    protected void Start() {
		this.InitPurchase ();
	}

	private void ReplaceName() {
		this.defaultName = this.gameObject.name;
		// The fixed name is set before BindPurchase is called; defaultName keeps the old name for
		// the log.
		this.gameObject.name = "NativeBindingObject";
		Debug.Log ("Replace " + this.defaultName + " to " + this.gameObject.name);
	}

	public void InitPurchase() {
		Debug.Log ("InitPurchase");
		this.ReplaceName ();
		Binding.BindPurchase ();
	}

    public void Purchase(string productID) {
        // A second request while one is in progress is ignored until FinishPurchase clears the
        // flag.
        if (!isTriggered) {
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
            Handheld.StartActivityIndicator();
            isTriggered = true;

            Binding.StartPurchase(productID);
        }
    }

    public string GetMD5String(string source) {
        // The salted hash is sent with the receipt as receipt-hash.
        return Utils.Md5(source + Config.SECURITY_SALT);
    }

    public void ResumePurchase()
    {
        string receiptString = pref.getstring(pref.coinReceipt, string.Empty);

        // An empty saved receipt means nothing is pending, so it just finishes, which runs
        // onFinished and stops the indicator.
        if (receiptString != string.Empty) {
            isTriggered = true;
            Utils.ShowSubmitDialog("購入検証", "中断された可能性のある購入を検証します。");
			Binding.Log("Resume : " + receiptString);

            Dictionary<string, string> setHash = new Dictionary<string, string>{
					{"receipt-data", receiptString},
					{"receipt-hash", GetMD5String(receiptString)}
				};
            StartCoroutine (ItemBuy (setHash));
        }else {
            FinishPurchase();
        }
    }

    private IEnumerator ItemBuy(Dictionary<string, string> setHash) {
        
        ResponseShopPaymentData res = null;
        Dictionary<string, object> data = new Dictionary<string, object> {
            {"receipt-data" , setHash ["receipt-data"]},
            { "receipt-hash" , setHash["receipt-hash"] }
        };
        const int MAX_RETRY_COUNT = 3;
        for (int i = 0; i < MAX_RETRY_COUNT; i++) {
			Binding.Log ("CheckReceipt No." + (i + 1));
        	RequestController req = RequestController.Create (Api.RequestApi.PostShopPayment, data);
			yield return StartCoroutine(req.SendRequest());
            Binding.Log ("PostShopPaymentAPI-Result: " + req.result);

			// Transport-level errors show a modal and end the purchase with the receipt still
			// saved; ApiFailed falls through, so the server's failed code is read as the status.
			if (req.error && req.errorType != RequestController.ErrorType.ApiFailed) {
				GameObject errorModal = SingletonMonoBehaviour<ModalManager>.Instance.Open (Modal.ModalType.Error);
				errorModal.GetComponent<ErrorModal> ().Initialize (
					string.Format ("ErrorType: {0}\nFailed: {1}\n", req.errorType.ToString (), Api.SearchFailedLabel (req.apiFailedCode)),
					int.Parse (req.errorCode));
				
				FinishPurchase();
                yield break;
			}

            res = new ResponseShopPaymentData();
            res.status = req.apiResult["failed"].ToString();
            res.product_id = GetProductID(setHash["receipt-data"]);

            if (res != null)
            {
                break;
            }
        }
        if (res == null)
        {
            FinishPurchase();
            Utils.ShowSubmitDialog("受け取り失敗", "受け取りに失敗しました。");
            yield break;
        }

        ProvideItem(res);
        FinishPurchase();

        yield return 0;
    }

    private string GetProductID(string receiptData)
    {
        Dictionary<string, object> receiptDic = Utils.JsonStringToDictionary(receiptData);
        // The receipt JSON holds purchaseInfo as a nested JSON string, which is parsed a second
        // time to read productId; a missing key throws.
        receiptDic = Utils.JsonStringToDictionary(receiptDic["purchaseInfo"].ToString());
        return receiptDic["productId"].ToString();
    }

    private void ProvideItem(ResponseShopPaymentData res)
    {
        PaymentResponseStatus status = PurchaseUtils.ParseToPaymentResponseStatus(res.status);

        if (PurchaseUtils.IsSuccess(status))
        {  
            var item = PersonalData.commonResources.purchaseList.Find(x => x.productId == res.product_id);
            if (item == null)
            {
                Utils.ShowSubmitDialog("受け取り失敗", "IDが不正です");
                return;
            }
            PersonalData.playData.paidPantama += item.value;
            // The receipt is deleted only after paidPantama is credited, so a stop before this
            // point leaves it for ResumePurchase.
            pref.delete(pref.coinReceipt);

            Utils.ShowSubmitDialog("購入完了", item.SuccessMessage);

            SingletonMonoBehaviour<GAManager>.Instance.TrackPurchase(item.productId, item.price);
        }
        else if (PurchaseUtils.IsErrorDeletableReceipt(status))
        {
            pref.delete(pref.coinReceipt);
            Utils.ShowSubmitDialog("受け取り失敗", "すでに受け取り済みの可能性があります");
		}
		else
		{
            // Other failures keep the receipt so a later resume can retry it.
            Utils.ShowSubmitDialog("受け取り失敗", "受け取りに失敗しました。");
        }
    }

    private void FinishPurchase()
    {
        isTriggered = false;
        this.onFinished ();
        // Reset after invoking, so each listener runs for one purchase only.
        this.onFinished = delegate{};
        Handheld.StopActivityIndicator ();
    }

	public void StoreKitManager_CallBack_Error(string errorMessage) {
        this.FinishPurchase();
        Utils.ShowSubmitDialog("購入キャンセル", errorMessage);
    }

    public void StoreKitManager_CallBack_Success(string receiptString) {
		Binding.Log ("CallBack_Success : " + receiptString);

		if (receiptString != null) {
            Dictionary<string, string> setHash = new Dictionary<string, string>{
					{"receipt-data", receiptString},
					{"receipt-hash", GetMD5String(receiptString)}
				};

            // Saved before the server check so an interrupted verification can be resumed.
            pref.putstring(pref.coinReceipt, receiptString);

            Binding.OnPurchaseSucceed (receiptString, this.productID);
			StartCoroutine (ItemBuy (setHash));
		}
    }

    public void StoreKitManager_CallBack_Resume(string receiptString) {
        this.StoreKitManager_CallBack_Success(receiptString);
    }
}
