/*
 * Wraps the SDK's interstitial ad: Show passes the frame id and a callback object's name straight
 * to ZucksAdNetworkInterstitial. Each public callback method forwards the event to a single
 * listener, which is set through the write-only eventDelegate property. With no listener set,
 * every callback does nothing; setting a new listener replaces the old one, and the current one
 * cannot be read back.
 */
using UnityEngine;

/// <summary>
/// Zucksのインタースティシャル広告。SDKからのコールバックをeventDelegateへ渡す
/// </summary>
public class ColopanZucksAdInterstitial : MonoBehaviour {

	private IZucksAdNetworkInterstitialDelegate _eventDelegate;
	public IZucksAdNetworkInterstitialDelegate eventDelegate {
		set { _eventDelegate = value; }
	}

	public void Show(string frameId, string callbackObjectName) {
		ZucksAdNetworkInterstitial.Show(frameId, callbackObjectName);
	}

	public void ZucksAdInterstitialShow() {
		if (_eventDelegate != null) _eventDelegate.ZucksAdInterstitialShow();
	}

	public void ZuckdAdInterstitialTap() {
		if (_eventDelegate != null) _eventDelegate.ZuckdAdInterstitialTap();
	}

	public void ZucksAdInterstitialClose() {
		if (_eventDelegate != null) _eventDelegate.ZucksAdInterstitialClose();
	}

	public void ZucksAdInterstitialCancel() {
		if (_eventDelegate != null) _eventDelegate.ZucksAdInterstitialCancel();
	}

	public void ZucksAdInterstitialGetConfigError() {
		if (_eventDelegate != null) _eventDelegate.ZucksAdInterstitialGetConfigError();
	}

	public void ZucksAdInterstitialMediaIDError() {
		if (_eventDelegate != null) _eventDelegate.ZucksAdInterstitialMediaIDError();
	}

	public void ZucksAdInterstitialNoConfig() {
		if (_eventDelegate != null) _eventDelegate.ZucksAdInterstitialNoConfig();
	}

	public void ZucksAdInterstitialOffline() {
		if (_eventDelegate != null) _eventDelegate.ZucksAdInterstitialOffline();
	}

	public void ZucksAdInterstitialOtherError() {
		if (_eventDelegate != null) _eventDelegate.ZucksAdInterstitialOtherError();
	}

	public void ZucksAdInterstitialSizeError() {
		if (_eventDelegate != null) _eventDelegate.ZucksAdInterstitialSizeError();
	}
}
