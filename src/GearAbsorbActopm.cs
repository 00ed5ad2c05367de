/*
 * Pulls stage objects near a gear back toward its centre by setting their velocity directly.
 */
using UnityEngine;

public class GearAbsorbActopm : BaseItemAction {

	private float AbsorbPower = 2;

	void OnTriggerStay2D(Collider2D col) {
		BaseColoGameObject target = col.gameObject.GetComponent<BaseColoGameObject>();
		if (target != null && target.IsStageTrigger())
		{
			//ギアの直径16で割って調整
			float distance = GetComponent<CircleCollider2D>().radius / 16;
			//中心からの距離
			Vector3 distanceVector = col.gameObject.transform.position - this.transform.position;
			if (distanceVector.y > distance)
			{
				// Replaces the velocity rather than adding to it. Only objects whose vertical
				// offset is above the threshold are pulled.
				target.rigidbody2D.velocity = -distanceVector * AbsorbPower;
			}
		}
	}

}
