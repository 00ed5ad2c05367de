/*
 * Stretched pan built from segments by ColoGame. It squashes only slightly and needs a drop of 24
 * between samples to do so. Its mass and physics constants are kept as public values.
 */
using UnityEngine;

/// <summary>
/// のびパンオブジェクト
/// </summary>
public class NobiPan : BaseParentColoPan {
	public const float MASS_BY_PARTS = 0.55f;
	public const float MIN_MASS = 3.2f;
	public const float MAX_MASS = 17.5f;
	public const float RIGIDBODY_DRAG = 0.1f;
	public const float RIGIDBODY_ANGULAR_DRAG = 0.25f;
	public const float COLLIDER_WIDTH = 25;

	protected override float GetBounceSize()
	{
		return 0.025f;
	}

	protected override float GetBounceRequireForce()
	{
		return 24;
	}

	/// <summary>
	/// キャラクターを変更する
	/// </summary>
	/// <param name="_characterId">新しいキャラクターのID</param>
	public override void ChangeCharacter(int _characterId)
	{
		// Keeps the base behaviour and does not swap any sprite.
		base.ChangeCharacter (_characterId);
	}
}
