/*
 * Leaf that shakes and then falls under physics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeafItem : BaseStageItem {
	public GameObject image;

	const float FALLBEGIN_TIME = 0.8f;

	public IEnumerator Fall()
	{
		//揺れる演出
		iTween.ShakePosition(image, iTween.Hash("x", 0.2f, "time", FALLBEGIN_TIME));
		yield return new WaitForSeconds(FALLBEGIN_TIME);
		this.GetComponent<Rigidbody2D>().isKinematic = false;
		yield return null;
	}
}
