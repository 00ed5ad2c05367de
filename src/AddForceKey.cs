// 力の種類ごとに1フレーム1回だけ加える
public enum AddForceKey {
	/// <summary>
	/// The only key the enum defines.
	/// </summary>
	WIND,
}
