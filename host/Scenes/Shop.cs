// The Shop scene.
using UnityEngine;

public static partial class Scenes
{
	static void Shop()
	{
		UIRoot();
	}
}
