/// <summary>
/// Holds the two folder prefixes under Resources; each ends in a slash, so a name can be appended
/// directly.
/// </summary>
public static class ResourceUtils {
	/// キャラクターのスプライト (Resources以下)
	public const string CHARACTER_SPRITE_DIR = "ColoGame/Characters/Sprites/";
	/// キャラクターのプレハブ (Resources以下)
	public const string CHARACTER_PREFAB_DIR = "ColoGame/Characters/Prefabs/";
}
