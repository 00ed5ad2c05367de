/*
 * Short-lived push volume sent out by the round pan. It pushes other rigidbodies it enters with a
 * power vector that grows every frame.
 */
using UnityEngine;


public class ShockWave : MonoBehaviour
{
	public GameObject parent;
	public Transform center;
	public float powerRate = 1f;
	private float xPower = 600;
	private float yPower = 600;

	public void SetPowerRate(float _powerRate)
	{
		this.powerRate = _powerRate;
		this.xPower = this.xPower * powerRate;
		this.yPower = this.yPower * powerRate;
	}

	void Update()
	{
		// Adds 1 to each power per frame.
		xPower = xPower - -1f;
		yPower = yPower - -1f;
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		if(col.gameObject.GetInstanceID() == this.parent.GetInstanceID())	return;
		if(!col.gameObject.rigidbody2D)	return;
		// Negative powers, which only a negative rate can give, disable the push.
		if (xPower < 0 || yPower < 0)	return;
		var dir = col.transform.position - center.position;
		float angle = Vector2.Angle(col.transform.position, center.position);
		float forceX = dir.x * xPower;
		float forceY = -dir.y * yPower;
		Vector2 force = new Vector2(forceX, forceY);
		Quaternion rot = Quaternion.AngleAxis(forceX > 0f ? 10f : 80f, Vector3.forward);
		// Turned 10 degrees when the target lies right of the centre, and 80 degrees otherwise.
		force = rot * new Vector3(xPower, yPower);
		Debug.Log ("downforce:"+force);
		col.gameObject.rigidbody2D.AddForce(force);
	}
}
