/*
 * Segment of a stretched pan that sends physics and identity queries to its parent root, so forces
 * and thorn hits affect the whole pan.
 */
using UnityEngine;

/// <summary>
/// のびパンサブオブジェクト
/// </summary>
public class NobiPanSub : BaseColoPan {

	private GameObject _parentObject;
	public GameObject parentObject
	{
		get {
			if (this._parentObject == null)
			{
				// Cached on first use. A part with no parent transform fails here.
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
