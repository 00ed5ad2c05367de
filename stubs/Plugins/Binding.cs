// Stand-in for the native in-app-purchase bridge (Binding): the store answers every purchase as cancelled; no receipt comes from it.
using UnityEngine;

public static class Binding
{
	public static void BindPurchase() { Debug.Log("Binding BindPurchase"); }

	// The native side reports back by object name, as UnitySendMessage does.
	public static void StartPurchase(string productId)
	{
		Debug.Log("Binding StartPurchase " + productId);
		GameObject.Find("NativeBindingObject").SendMessage("StoreKitManager_CallBack_Error", "Purchase cancelled");
	}

	public static void Log(string message) { Debug.Log(message); }

	public static void OnPurchaseSucceed(string receipt, string productId) { Debug.Log("Binding OnPurchaseSucceed " + productId + ": " + receipt); }
}
