/*
 * Fills the shop's scroll view with five items cloned from a template and lays them out with the
 * grid.
 */
using UnityEngine;

public class ShopController : MonoBehaviour
{
	public GameObject itemTemplate;
	public GameObject scrollView;

	//課金パネル、ここでリスト表示する
	void Start()
	{
		this.PurchaseListSetUp ();
	}

	void Update()
	{
	}

	//型打ち
	private void PurchaseListSetUp()
	{
		int length = 5;

		var grid = scrollView.GetComponent<UIGrid>();
		var itemScale = itemTemplate.transform.localScale;

		for (int i = 0; i < length; i++)
		{
			var item = NGUITools.AddChild(scrollView.gameObject, itemTemplate);
			item.gameObject.SetActive(true);

			var shopItem = item.GetComponent<ShopItem>();
            // Price is i*100 and quantity is i*100+300; for example, i = 2 gives 500 pantama for
            // 200 yen, and the first item is priced 0.
            shopItem.Price = i * 100;
            shopItem.ProductKey = string.Empty;
            shopItem.Quantity = (i * 100) + 300;

			var label = item.GetComponentInChildren<UILabel>();
			label.text = string.Format("パン玉x{0}こ\n{1}円", shopItem.Quantity, shopItem.Price);

			item.name = shopItem.Price.ToString();
			item.gameObject.SetActive(true);
			// The clone's scale is set back to the template's.
			item.transform.localScale = itemScale;
		}
		// Called once, after all items are added.
		grid.Reposition();
	}

	public void OnClickBack()
	{
        SingletonMonoBehaviour<LoadLevelManager>.Instance.LoadStageSelectScene();
	}

}
