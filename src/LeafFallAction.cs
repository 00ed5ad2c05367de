/*
 * Makes a leaf fall when a pan first touches it.
 */
using UnityEngine;
using System.Collections;

public class LeafFallAction : BaseItemAction {
	public LeafItem parentItem;

	void OnTriggerEnter2D(Collider2D col) {
		BaseColoPan target = col.gameObject.GetComponent<BaseColoPan>();
		if (target != null && target.IsStageTrigger())
		{
			StartCoroutine(Fall(target.GetGameObject()));
		}
	}

	private IEnumerator Fall(BaseColoGameObject coloObject)
	{
		StartCoroutine(FallAnimation(coloObject.transform));
		yield return null;
	}

	private IEnumerator FallAnimation(Transform target)
	{
		// Disabling its own collider makes this fire only once.
		GetComponent<Collider2D>().enabled = false;
		StartCoroutine(parentItem.Fall());
		yield return null;
	}
}
