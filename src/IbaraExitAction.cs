/*
 * Destroys any pan that touches the thorns and shows a short death effect where it was.
 */
using UnityEngine;
using System.Collections;

public class IbaraExitAction : BaseItemAction {
	public IbaraItem parentItem;

	private GameObject deathEffect;

	void Start()
	{
		// The effect prefab is loaded once at Start.
		this.deathEffect = Resources.Load<GameObject>("ColoGame/Effect/pandaDeathAnimation");
	}

	void OnTriggerEnter2D(Collider2D col) {
		BaseColoPan target = col.gameObject.GetComponent<BaseColoPan>();
		if (target != null)
		{
			// A part is resolved to its owning object, so the whole pan is removed.
			StartCoroutine(Exit(target.GetGameObject()));
		}
	}

	private IEnumerator Exit(BaseColoGameObject coloObject)
	{

		// The effect coroutine runs up to its first yield before Destroy, so the effect is placed
		// while the target's transform is still readable.
		StartCoroutine (DeathEffectAnimation (coloObject.transform));
		Destroy(coloObject.gameObject);
		yield return null;
	}

	private IEnumerator DeathEffectAnimation(Transform target)
	{
		//サウンドエフェクト。
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("8BITRETROFireBlasterDirtyHighEnd");
		// 死亡時のエフェクト
		GameObject _deathEffect = Instantiate (this.deathEffect);
		Transform tr = _deathEffect.transform;
		// Parented without keeping world position, then moved to the target's world position.
		tr.SetParent (target.parent, false);
		tr.position = target.position;
		// The effect is removed after 0.4 seconds.
		yield return new WaitForSeconds (0.4f);
		Destroy (_deathEffect);
		yield return null;
	}
}
