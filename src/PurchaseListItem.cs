/*
 * Purchase entry: Start looks up its PurchaseList by ID, fills the amount and price labels and
 * shows itself; OK passes the product ID to PurchaseManager.
 */
using UnityEngine;

public class PurchaseListItem : MonoBehaviour {


	public GameObject summary;
	public GameObject price;
	public int purchaseID;

	PurchaseList purchaseList;

	void Start () {
		if(Config.isDevelopment)
		{
			// Development configuration shifts IDs by 4; for example, 1 becomes 5.
			purchaseID += 4;
		}

		Initialize(PersonalData.GetPurchaseListForId(purchaseID));
	}

	public void Initialize(PurchaseList p) {

		if(p == null)
		{
			// An unknown ID leaves the item as it is and purchaseList null, so OnClickOk does
			// nothing.
			return;
		}

		purchaseList = p;

		summary.GetComponent<UILabel>().text = p.value.ToString();
		price.GetComponent<UILabel>().text = p.priceString;

		this.gameObject.SetActive(true);
	}

	public void OnClickOk() {
		if(purchaseList == null)
		{
			return;
		}

		Debug.Log(purchaseList.productId + "を購入します");
		
		SingletonMonoBehaviour<PurchaseManager>.Instance.Purchase(purchaseList.productId);
	}
}
