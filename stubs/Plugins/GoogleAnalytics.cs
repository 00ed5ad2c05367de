// Stand-in for the Google Analytics plug-in (CGoogleAnalytics and its tracker): logs what is tracked.
using UnityEngine;

public class CGoogleAnalytics : MonoBehaviour
{
	public GoogleAnalyticsTracker analytics = new GoogleAnalyticsTracker();
}

public class GoogleAnalyticsTracker
{
	public void TrackSession(bool start) { Debug.Log("GA session: " + (start ? "start" : "end")); }

	public void TrackScreenview(string screenName) { Debug.Log("GA screen: " + screenName); }

	public void TrackEvent(string category, string action, string label, int value)
	{
		Debug.Log(string.Format("GA event: {0} / {1} / {2} / {3}", category, action, label, value));
	}
}
