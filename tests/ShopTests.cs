/*
 * Runs the shop against the in-process API server: the listing, links, store purchases that are
 * cancelled, and receipts that are paid, refused or kept on a server error. A receipt is stored
 * under coinReceipt and checked when the shop opens, or it arrives through the store callback. A
 * paid receipt adds paidPantama and the server's charge point, then is deleted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	const string Paid = "購入完了\nぱん玉1000のご購入が完了しました。\nありがとうございます。";
	const string Refused = "Dialog: 受け取り失敗\nすでに受け取り済みの可能性があります";

	// a store's receipt, a new order each, as PurchaseManager reads it: "purchaseInfo" is JSON text holding "productId"
	static string Receipt(string productId)
	{
		// The orderId is a new GUID on each call, so two calls make two orders, while one string
		// sent twice is the same order.
		return "{\"purchaseInfo\":\"{\\\"orderId\\\":\\\"GPA." + System.Guid.NewGuid() + "\\\",\\\"productId\\\":\\\"" + productId + "\\\"}\",\"signature\":\"s\"}";
	}

	// a fresh start to stage select, the day's login bonus already taken
	static void Boot()
	{
		// Ten free pantama make the shop's totals checkable: 10 at first, and 1010 after a
		// purchase of 1000.
		PersonalData.playData.freePantama = 10;
		BootToStageSelect();
	}

	// taps the shop button and waits for the shop's user info request and its resume check (stop: the server stops between them)
	static void OpenShop(bool stop = false)
	{
		Engine.Log.Clear();
		Assert.True(GameHost.Tap("ShopButton"));
		// No RequestController being left means the request that follows user info has also ended.
		Assert.True(RunUntil(() => Engine.Log.Contains("request Api: GetUserInfo") && Object.FindObjectOfType<RequestController>() == null));
		if (stop) StopServer();
		Engine.Run(0.2f);
	}

	static int Charged()
	{
		// Reads the server-side charge point for this player's UUID under a lock on the user
		// table, so it counts only what the server recorded as paid.
		lock (Server.Users) return Server.Users[PersonalData.playData.UUID].ChargePoint;
	}

	// a label of the open modal, once it has opened (its cover is up)
	static string Modal(string label) { return GameHost.Find("ScreenCover") != null ? Find<UILabel>(label)?.text : null; }

	[Fact]
	public void ShopShowsTotalItemsAndRowsAndItsButtonsWork()
	{
		Boot();
		OpenShop();
		Assert.Equal("10", Find<UILabel>("TotalCoinLabel").text);
		Assert.Equal("10", Find<UILabel>("CoinLabel").text);
		var items = GameHost.Find("ScrollView").GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
		Assert.Equal(5, items.Length);
		Assert.Equal("パン玉x300こ\n0円", items[0]);
		Assert.Equal("パン玉x700こ\n400円", items[4]);
		var row = GameHost.Find("PurchaseRow3");
		// Row 3 sells 1000 for ￥1,200; the same price appears as 1200 in the purchase event.
		Assert.Equal(new[] { "1000", "￥1,200" }, row.GetComponentsInChildren<UILabel>().Select(l => l.text));

		Assert.True(GameHost.Tap("LawButton"));
		Assert.True(GameHost.Tap("FundsButton"));
		Assert.Contains("OpenURL: " + Config.Get("Url", "Law"), Engine.Log);
		Assert.Contains("OpenURL: " + Config.Get("Url", "Funds"), Engine.Log);
		Assert.True(GameHost.Tap("BackButton"));
		Assert.True(RunUntil(() => Engine.CurrentScene == "StageSelect"));
	}

	[Fact]
	public void BuyingARowTheStoreAnswersUnpaidAndNothingIsAdded()
	{
		Boot();
		OpenShop();
		Assert.True(GameHost.Tap("BuyButton3"));
		Assert.Contains("Dialog: 購入キャンセル\nPurchase cancelled", Engine.Log);
		Assert.Contains("Binding StartPurchase coin_1000", Engine.Log);
		Engine.Run(0.5f);
		// A cancelled purchase leaves paid pantama, the server charge and the stored receipt all
		// untouched.
		Assert.Equal(0, PersonalData.playData.paidPantama);
		Assert.Equal(0, Charged());
		Assert.False(PlayerPrefs.HasKey("coinReceipt"));
	}

	[Fact]
	public void AStoredReceiptIsCheckedWhenTheShopOpensAndPaid()
	{
		Boot();
		PlayerPrefs.SetString("coinReceipt", Receipt("coin_1000"));
		OpenShop();
		Assert.True(RunUntil(() => PersonalData.playData.paidPantama == 1000));
		Assert.Contains("Dialog: " + Paid, Engine.Log);
		Assert.False(PlayerPrefs.HasKey("coinReceipt"));
		Assert.Equal(1000, Charged());
		Assert.Contains("GA event: Purchase / coin_1000 / Successed / 1200", Engine.Log);
		// 10 free plus 1000 paid.
		Assert.True(RunUntil(() => Find<UILabel>("CoinLabel").text == "1010"));
	}

	[Fact]
	public void AGoodReceiptFromTheStoresCallbackIsPaidOnceWithoutAStoredReceiptNothingIsCheckedAndSentAgainItIsDeleted()
	{
		Boot();
		OpenShop();
		string receipt = Receipt("coin_1000");
		PurchaseManager.Instance.StoreKitManager_CallBack_Success(receipt);
		Assert.True(RunUntil(() => Engine.Log.Contains("Dialog: " + Paid)));
		Assert.True(GameHost.Tap("BackButton"));
		Assert.True(RunUntil(() => Engine.CurrentScene == "StageSelect"));
		OpenShop();
		// The paid receipt was deleted, so this opening sends no payment.
		Assert.DoesNotContain("request Api: PostShopPayment", Engine.Log);
		PurchaseManager.Instance.StoreKitManager_CallBack_Success(receipt);
		// The same order sent again is refused and nothing is added: both counts stay at 1000.
		Assert.True(RunUntil(() => Engine.Log.Contains(Refused)));
		Assert.False(PlayerPrefs.HasKey("coinReceipt"));
		Assert.Equal(1000, PersonalData.playData.paidPantama);
		Assert.Equal(1000, Charged());
	}

	// the shop's resume of a stored receipt: refused, it is deleted with its dialog; the server out of reach, the error modal opens and it is kept; the next purchase reaches the store
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ARefusedReceiptIsDeletedAServerFailureKeepsItAndThenAPurchaseStarts(bool stop)
	{
		Boot();
		// coin_999 is a product the server refuses. With the server stopped, the valid coin_1000
		// receipt meets the error modal instead.
		PlayerPrefs.SetString("coinReceipt", Receipt(stop ? "coin_1000" : "coin_999"));
		OpenShop(stop);
		Assert.True(RunUntil(() => stop ? Modal("ErrorCode") == "500" : Engine.Log.Contains(Refused)));
		Assert.Equal(stop, PlayerPrefs.HasKey("coinReceipt"));
		Assert.Equal(0, PersonalData.playData.paidPantama);
		if (stop) Assert.True(GameHost.Tap("CloseButton"));
		// The tap is retried until it lands, since the button may not be tappable yet.
		Assert.True(RunUntil(() => GameHost.Tap("BuyButton3")));
		Assert.Contains("Dialog: 購入キャンセル\nPurchase cancelled", Engine.Log);
	}

	[Fact]
	public void WhenTheUserInfoFailsClosingTheErrorModalReturnsToStageSelect()
	{
		Boot();
		StopServer();
		Assert.True(RunUntil(() => GameHost.Tap("ShopButton")));
		Assert.True(RunUntil(() => Modal("ErrorCode") == "500"));
		// The scene stays Shop while the error modal is up; closing the modal goes back to stage
		// select.
		Assert.Equal("Shop", Engine.CurrentScene);
		Assert.True(GameHost.Tap("CloseButton"));
		Assert.True(RunUntil(() => Engine.CurrentScene == "StageSelect"));
	}

	[Fact]
	public void PurchaseListPriceTextHasThousandsAndTheMessageTheValue()
	{
		var item = PersonalData.GetPurchaseListForId(4);
		// Id 4 is 3000 pantama priced at 3600, shown with a thousands comma.
		Assert.Equal("￥3,600", item.priceString);
		Assert.Equal("ぱん玉3000のご購入が完了しました。\nありがとうございます。", item.SuccessMessage);
	}
}
