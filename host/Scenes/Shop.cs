// The Shop scene: the total and back, law and funds buttons, the listed items (a hidden template
// copied into the grid), and the four purchase rows with their buy buttons and the coin label.
using UnityEngine;

public static partial class Scenes
{
	static void Shop()
	{
		var root = UIRoot();
		var scene = Obj("ShopSceneController").AddComponent<ShopSceneController>();
		Set(scene, "totalCoin", Label("TotalCoinLabel", root));
		Button("BackButton", root, scene.OnClickBackBtn);
		Button("LawButton", root, scene.OnClickLawBtn);
		Button("FundsButton", root, scene.OnClickFundsBtn);

		var shop = Obj("ShopController").AddComponent<ShopController>();
		shop.itemTemplate = Obj("ShopItem", root, typeof(ShopItem));
		Label("Label", shop.itemTemplate);
		shop.itemTemplate.SetActive(false);
		shop.scrollView = Obj("ScrollView", root, typeof(UIScrollView), typeof(UIGrid));

		Obj("PurchaseSceneController").AddComponent<PurchaseSceneController>().coinLabel = Label("CoinLabel", root);
		for (int id = 1; id <= 4; id++) {
			var row = Add<PurchaseListItem>("PurchaseRow" + id, root);
			row.purchaseID = id;
			row.summary = Label("Summary", row.gameObject).gameObject;
			row.price = Label("Price", row.gameObject).gameObject;
			Button("BuyButton" + id, row.gameObject, row.OnClickOk);
		}
	}
}
