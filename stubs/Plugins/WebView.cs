// Stand-in for the unity-webview plug-in (WebViewObject): keeps and logs the page and visibility it is asked for.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url { get; private set; }
	public bool visibility { get; private set; }

	public void Init(Action<string> cb) { Debug.Log("WebView init"); }

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Debug.Log(string.Format("WebView margins {0},{1},{2},{3}", left, top, right, bottom));
	}

	public void LoadURL(string url)
	{
		this.url = url;
		Debug.Log("WebView load " + url);
	}

	public void SetVisibility(bool v)
	{
		visibility = v;
		Debug.Log("WebView visible " + v);
	}
}
