// The news messages in the StageSelect scene: the launcher, list and detail views of
// MessageController, beside the FelloPush object that it finds by name.
using UnityEngine;

public static partial class Scenes
{
	static void Messages(GameObject root)
	{
	}
}
