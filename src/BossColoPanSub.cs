/*
 * Child part of a pan that sends physics and identity queries to its parent object, so forces
 * meant for the part reach the parent body.
 */
using UnityEngine;

public class BossColoPanSub : BaseColoGameObject {

	private GameObject _parentObject;
	public GameObject parentObject
	{
		get {
			// Cached on first use. A part with no parent transform fails here.
			if (this._parentObject == null)
			{
				this._parentObject = this.transform.parent.gameObject;
			}
			return this._parentObject;
		}
	}

	public override Rigidbody2D GetRigidBody2D()
	{
		return this.parentObject.rigidbody2D;
	}
	public override BaseColoGameObject GetGameObject()
	{
		return this.parentObject.GetComponent<BaseColoGameObject>();
	}

}
