// The CharacterSelect scene.
using UnityEngine;

public static partial class Scenes
{
	static void CharacterSelect()
	{
		UIRoot();
	}

	static void GachaPrefabs()
	{
	}
}
