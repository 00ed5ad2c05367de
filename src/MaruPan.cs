/*
 * Big round pan. While it drops, a down force pushes other bodies. On its first collision, the
 * down force is turned off and two shock waves are sent left and right for 0.2 seconds. Its size,
 * mass and push strength all scale with scaleRate.
 */
using UnityEngine;
using System.Collections;

public class MaruPan : BaseParentColoPan {

	public bool firstBounded = false;
	public ShockWave shockWaveRight;
	public ShockWave shockWaveLeft;
	public GameObject shockWaveCenter;
	public GameObject downForceCenter;
	public DownForce downForce;
	public float scaleRate = 1;
	public float shockWaveReech = 1000;
	public static readonly float COLLIDER_RADIUS = 70;

	protected override float GetBounceSize()
	{
		return 0.15f;
	}

	protected override float GetBounceRequireForce()
	{
		return 15;
	}

	/// <summary>
	/// キャラクターを変更する
	/// </summary>
	/// <param name="_characterId">新しいキャラクターのID</param>
	public override void ChangeCharacter(int _characterId)
	{
		base.ChangeCharacter (_characterId);
		// For example, character 3 loads chara_03_2 from the character sprite folder onto the
		// child named Sprite.
		this.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(ResourceUtils.CHARACTER_SPRITE_DIR+string.Format("chara_{0:D2}_2", _characterId));
	}

	public void spawn(Transform parent)
	{
		transform.SetParent (parent,false);
		this.transform.localScale = new Vector3 (scaleRate, scaleRate, transform.localScale.z);
		// Mass is multiplied each call, so spawn is meant to run once per instance.
		this.rigidbody2D.mass *= scaleRate;
		downForce.center = downForceCenter.transform;
		// The down force is scaled and centred before it is enabled.
		downForce.SetPowerRate (scaleRate);
		downForce.gameObject.SetActive (true);
	}

	protected override IEnumerator Bounce()
	{
		// The base squash runs as its own coroutine and checks the drop itself. The shock wave
		// below fires on the first collision whether or not the squash plays.
		StartCoroutine(base.Bounce());
		if (firstBounded) {
			yield break;
		}
		// The shock wave objects are destroyed after use, so this flag keeps the sequence from
		// running a second time.
		firstBounded = true;
		this.downForce.gameObject.SetActive (false);
		StartCoroutine(MakeShockWave());

	}

	private IEnumerator MakeShockWave()
	{
		this.shockWaveLeft.gameObject.SetActive(true);
		this.shockWaveRight.gameObject.SetActive(true);
		// Setting parent makes the waves ignore this pan.
		this.shockWaveLeft.parent = this.gameObject;
		this.shockWaveRight.parent = this.gameObject;
		this.shockWaveLeft.center = this.shockWaveCenter.transform;
		this.shockWaveRight.center = this.shockWaveCenter.transform;
		this.shockWaveLeft.gameObject.rigidbody2D.AddForce((-Vector2.right) * GetShockWaveReech());
		this.shockWaveRight.gameObject.rigidbody2D.AddForce((Vector2.right) * GetShockWaveReech());
		this.shockWaveLeft.SetPowerRate (scaleRate);
		this.shockWaveRight.SetPowerRate (scaleRate);
		yield return new WaitForSeconds(0.2f);
		// The waves act for 0.2 seconds and are then destroyed.
		Destroy(this.shockWaveLeft.gameObject);
		Destroy(this.shockWaveRight.gameObject);
	}

	private float GetShockWaveReech()
	{
		// For example, 1000 at scale 1.5 gives a push of 1500.
		return this.shockWaveReech * this.scaleRate;
	}
}
