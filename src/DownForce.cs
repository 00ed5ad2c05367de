/*
 * Pushes any other rigidbody that enters its trigger. The push uses a power vector that grows
 * every frame and is turned 10 degrees when the target lies right of the centre, and 80 degrees
 * otherwise.
 */
using UnityEngine;

public class DownForce : MonoBehaviour {
	public GameObject parent;
	public Transform center;
	public float powerRate = 1f;
	private float xPower = 200;
	private float yPower = 400;

	public void SetPowerRate(float _powerRate)
	{
		this.powerRate = _powerRate;
		// Multiplies the current values, so a rate of 2 on fresh values gives 400 and 800.
		this.xPower = this.xPower * this.powerRate;
		this.yPower = this.yPower * this.powerRate;
	}

	void Update()
	{
		// The powers grow by 1 and 2 per frame while this object is active.
		xPower = xPower + 1;
		yPower = yPower + 2;
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		// Skips the owning object and any collider without a rigidbody.
		if(col.gameObject.GetInstanceID() == this.parent.GetInstanceID())	return;
		if(!col.gameObject.rigidbody2D)	return;
		var dir = col.transform.position - center.position;
		float angle = Vector2.Angle(col.transform.position, center.position);
		float forceX = dir.x * xPower;
		float forceY = -dir.y * yPower;
		Vector2 force = new Vector2(forceX, forceY);
		Quaternion rot = Quaternion.AngleAxis(forceX > 0f ? 10f : 80f, Vector3.forward);
		// The applied force is the power pair rotated by 10 or 80 degrees about z, chosen by the
		// sign of dir.x.
		force = rot * new Vector3(xPower, yPower);
		Debug.Log ("downforce:"+force);
		col.gameObject.rigidbody2D.AddForce(force);
	}
}
