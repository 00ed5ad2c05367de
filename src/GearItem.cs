/*
 * Rotating stage gear that plays a click sound every 8 frames.
 */
using UnityEngine;

public class GearItem : BaseStageItem {
	public enum GearRotate {
		LEFT,
		RIGHT
	}

	public GearRotate rotate = GearRotate.LEFT;
	public float rotateSpeed = 1;

	void Update () {
		// Turns by rotateSpeed degrees per frame, positive about z for LEFT and negative for
		// RIGHT.
		transform.Rotate (0, 0, (rotate == GearRotate.LEFT) ? rotateSpeed : -rotateSpeed);  
		if(Time.frameCount % 8 == 0) {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("UIClickDeep", 0.6f);
		}
	}
}
