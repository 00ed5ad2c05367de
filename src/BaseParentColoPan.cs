/*
 * Base behaviour for pans that own their physics body. A position sample is taken at start and
 * every 30 frames, and a pan that has fallen below the dead line is destroyed. On a collision, the
 * drop since the last sample decides whether the pan plays a landing sound and a squash animation
 * on its view object. Subclasses change the squash size, the drop needed, the landing sound and
 * the character handling.
 */
using UnityEngine;
using System.Collections;

public class BaseParentColoPan : BaseColoPan {
	private const int POSITION_CHECK_PER_FRAME = 30;
	private const float DEAD_LINE_Y = -4000;
	public int characterId = 0;

	/// <summary>
	/// Set only while a squash animation runs, so that collisions during it do not start a second
	/// one.
	/// </summary>
	private bool isBounced;
	/// <summary>
	/// Local position from the last sample, taken in Start and then every 30th frame.
	/// </summary>
	protected Vector2 beforePosition;

	public GameObject viewObj;

	protected virtual float GetBounceSize()
	{
		return 0.25f;
	}

	protected void Start()
	{
		this.UpdatePosition();
	}

	protected override void Update()
	{
		base.Update();
		// Sampling only every 30th frame makes the drop measured in IsHaveBounceForce cover up to
		// 30 frames of fall.
		if (Time.frameCount % POSITION_CHECK_PER_FRAME == 0) {
			this.UpdatePosition();
		}
	}

	void OnCollisionEnter2D (Collision2D col)
	{
		if (isBounced) {
			return;
		}
		StartCoroutine(Bounce());
	}

	private void UpdatePosition()
	{
		// Falling to y of -4000 or lower destroys the pan, and no new sample is recorded.
		if (this.transform.localPosition.y <= DEAD_LINE_Y)
		{
			Destroy(this.gameObject);
			return;
		}
		this.beforePosition = this.transform.localPosition;
	}
	protected virtual float GetBounceRequireForce()
	{
		return 5;
	}

	protected bool IsHaveBounceForce()
	{
		// Drop since the last sample, for example 100 down to 90 gives 10, which passes the base
		// threshold of 5.
		return this.beforePosition.y - this.transform.localPosition.y >= GetBounceRequireForce();
	}
	protected virtual IEnumerator Bounce()
	{
		if (!this.IsHaveBounceForce()) {
			yield break;
		}
		// Set only after the force check, so a soft landing leaves the flag false.
		this.isBounced = true;
		this.PlayLandingSE();
		Vector3 baseScale = this.viewObj.transform.localScale;
		// Runs 19 steps from 0 to 180 degrees about 0.016 seconds apart, so sine peaks at 90 and
		// returns near 0 at the end.
		for (int i = 0; i <= 180; i += 10) {
			float wave = GetBounceSize() * Mathf.Sin(i * Mathf.Deg2Rad);
			// The view widens by the wave and flattens by the same amount, for example 0.25 at the
			// peak with the base size. The z scale is forced to 1.
			this.viewObj.transform.localScale = new Vector3 (baseScale.x + wave, baseScale.y - wave, 1f);
			yield return new WaitForSeconds (0.016f);
		}
		this.isBounced = false;
	}

	protected virtual void PlayLandingSE()
	{
		//着地音
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("8BitRETROJumpGlideUpClassic", 0.7f);
	}

	/// <summary>
	/// スポーンする
	/// </summary>
	public virtual IEnumerator Spawn()
	{
		Vector3 baseScale = this.viewObj.transform.localScale;
		for (int i = 0; i <= 180; i += 10)
		{
			// Grows both axes together by up to 0.15 and shrinks back over the same 19 steps.
			float wave = 0.15f * Mathf.Sin(i * Mathf.Deg2Rad);
			this.viewObj.transform.localScale = new Vector3 (baseScale.x + wave, baseScale.y + wave, 1f);
			yield return new WaitForSeconds (0.016f);
		}
	}

	/// <summary>
	/// キャラクターを変更する
	/// </summary>
	/// <param name="_characterId">新しいキャラクターのID</param>
	public virtual void ChangeCharacter(int _characterId)
	{
		this.characterId = _characterId;
	}
}
