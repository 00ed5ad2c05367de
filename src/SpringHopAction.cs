/*
 * Spring that sets a stage object's velocity along its own up direction, with lighter bodies
 * launched faster. After each hop it waits a cooling time before it can fire again.
 */
using System.Collections;
using UnityEngine;

public class SpringHopAction : BaseItemAction
{
	private const float HOP_POWER = 18.0f;
	private const float COOLING_TIME = 0.8f;

	public SpringItem parentItem;
	private bool isRunning = false;

	void OnTriggerStay2D(Collider2D col)
	{
		// One hop at a time, until the cooling time ends.
		if (isRunning)
		{
			return;
		}
		BaseColoGameObject target = col.gameObject.GetComponent<BaseColoGameObject>();
		if (target != null && target.IsStageTrigger())
		{
			StartCoroutine(Hop(target));
		}
	}

	private IEnumerator Hop(BaseColoGameObject coloObject)
	{
		isRunning = true;
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("8BITRETROPowerupSpawnReverseRepeatingFadingZaps", 0.4f);

		var _rigidBody2d = coloObject.GetRigidBody2D();
		if (_rigidBody2d) {
			// For example, a mass of 5 gives 14. Masses above 22.5 give a negative value, which
			// points along the spring's down.
			var power = HOP_POWER - _rigidBody2d.mass * 0.8f;
            if (this.parentItem.isInertiaEnable)
            {
                //慣性が残存する場合。
                Vector3 angledVec = Quaternion.Inverse(transform.rotation) * _rigidBody2d.velocity;
                _rigidBody2d.velocity = transform.rotation * new Vector2(angledVec.x, power);
            } else {
                //慣性がない場合
                _rigidBody2d.velocity = transform.rotation * new Vector2(0, power);
            }
		}
		parentItem.Zoom();
		yield return new WaitForSeconds(COOLING_TIME);
		// Ready and the flag reset come 0.8 seconds after Zoom.
		parentItem.Ready();
		isRunning = false;
	}
}
