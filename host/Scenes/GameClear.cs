// The GameClear scene.
using UnityEngine;

public static partial class Scenes
{
	static void GameClear()
	{
		UIRoot();
	}
}
