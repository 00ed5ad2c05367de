/*
 * Pushes stage objects inside its trigger along its own up direction. For each one it plays a wind
 * sound and queues a wind-keyed force on the owning object.
 */
using UnityEngine;
using System.Collections;

public class FanWindBrowAction : BaseItemAction {
	public FanItem parentItem;
	public float baseWindPower = 10;

    /// <summary>
    /// 当たり判定
    /// </summary>
	void OnTriggerStay2D(Collider2D col) {
		// Runs on every physics step a collider stays inside. The WIND key keeps the push to one
		// per object per frame.
		BaseColoGameObject target = col.gameObject.GetComponent<BaseColoGameObject>();
		if (target != null && target.IsStageTrigger())
		{
			StartCoroutine(WindBrow(target));
		}
	}

    /// <summary>
    /// 風に当たったとき
    /// </summary>
	private IEnumerator WindBrow(BaseColoGameObject coloObject)
	{
		//風音
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("WHOOSHFast01");

        //風の方向に合わせて対象のオブジェクトに力を加える
		coloObject.GetGameObject().AddForceReceive(AddForceKey.WIND, GetWindVector(coloObject.gameObject), ForceMode2D.Force);

		yield return null;
	}

    /// <summary>
    /// 風の方向を取得
    /// </summary>
	private Vector2 GetWindVector(GameObject g)
	{
		// For example, an up vector of (0, 1) with power 10 gives (0, 10).
		return this.transform.up * GetWindPower(g);
	}

    /// <summary>
    /// 風の強さを取得
    /// </summary>
	private float GetWindPower(GameObject g)
	{
		return this.baseWindPower;
	}
}
