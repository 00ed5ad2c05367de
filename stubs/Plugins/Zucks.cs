// Stand-in for the Zucks Ad Network SDK: the interstitial delegate and a Show that reports the ad as shown to the named object.
using UnityEngine;

public interface IZucksAdNetworkInterstitialDelegate
{
	void ZucksAdInterstitialShow();
	void ZuckdAdInterstitialTap();
	void ZucksAdInterstitialClose();
	void ZucksAdInterstitialCancel();
	void ZucksAdInterstitialGetConfigError();
	void ZucksAdInterstitialMediaIDError();
	void ZucksAdInterstitialNoConfig();
	void ZucksAdInterstitialOffline();
	void ZucksAdInterstitialOtherError();
	void ZucksAdInterstitialSizeError();
}

public static class ZucksAdNetworkInterstitial
{
	// The SDK calls back by object name, as UnitySendMessage does; a missing object gets nothing.
	public static void Show(string frameId, string callbackObjectName)
	{
		Debug.Log("Zucks interstitial " + frameId + " shown");
		GameObject go = GameObject.Find(callbackObjectName);
		if (go != null) go.SendMessage("ZucksAdInterstitialShow");
	}
}
