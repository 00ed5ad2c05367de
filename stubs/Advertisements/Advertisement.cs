// Stand-in for Unity Ads 1.x (UnityEngine.Advertisements): initialising makes an ad ready; showing one reports it as shown.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool ready;
		static int shownFrame = -1;

		public static void Initialize(string appId, bool testMode) { ready = true; }

		public static bool isReady() { return ready; }

		public static void Show()
		{
			if (!ready) return;
			shownFrame = Time.frameCount;
			Debug.Log("Advertisement shown");
		}

		// The ad counts as showing during the frame it was shown.
		public static bool isShowing { get { return shownFrame == Time.frameCount; } }
	}
}
