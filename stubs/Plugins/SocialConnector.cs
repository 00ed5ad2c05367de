// Stand-in for the SocialConnector share plug-in: logs what it is asked to share.
using UnityEngine;

public static class SocialConnector
{
	public static void Share(string text, string url, string textureUrl)
	{
		Debug.Log("SocialConnector share: " + text + " | " + url + " | " + textureUrl);
	}
}
