// The ColoGame scene.
using UnityEngine;

public static partial class Scenes
{
	static void ColoGameScene()
	{
		UIRoot();
	}

	static void ColoGamePrefabs()
	{
	}
}
