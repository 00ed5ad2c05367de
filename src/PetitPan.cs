/*
 * Small pan with the largest squash, needing a drop of 12 between samples.
 */
using UnityEngine;

public class PetitPan : BaseParentColoPan {

	protected override float GetBounceSize()
	{
		return 0.35f;
	}

	protected override float GetBounceRequireForce()
	{
		return 12;
	}

	/// <summary>
	/// キャラクターを変更する
	/// </summary>
	/// <param name="_characterId">新しいキャラクターのID</param>
	public override void ChangeCharacter(int _characterId)
	{
		base.ChangeCharacter (_characterId);
		// For example, character 3 loads chara_03_1 onto the child named Sprite.
		this.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(ResourceUtils.CHARACTER_SPRITE_DIR+string.Format("chara_{0:D2}_1", _characterId));
	}
}
