/*
 * Shared base for objects in the stage. It caches its transform and rigidbody and queues forces by
 * key, so that one source adds at most one force per frame. The queued forces are applied to
 * GetRigidBody2D in the next Update and then cleared. Subclasses can point GetRigidBody2D and
 * GetGameObject at a parent object.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddForceParams
{
	public Vector2 force;
	public ForceMode2D forceMode;

	public AddForceParams(Vector2 _force, ForceMode2D _forceMode)
	{
		this.force = _force;
		this.forceMode = _forceMode;
	}

}

public class BaseColoGameObject : MonoBehaviour {

	private Transform mTransform;
	private Rigidbody2D mRigidbody2D;

	/// <summary>
	/// Forces waiting for the next Update, at most one per key.
	/// </summary>
	private Dictionary<AddForceKey, AddForceParams> AddedForce = new Dictionary<AddForceKey, AddForceParams>();

	protected virtual void Update()
	{
		if (AddedForce.Count > 0)
		{
			// Forces go to GetRigidBody2D, which child parts redirect to their parent body.
			foreach (KeyValuePair<AddForceKey, AddForceParams> item in AddedForce)
			{
				this.GetRigidBody2D().AddForce(item.Value.force, item.Value.forceMode);
			}
			AddedForce.Clear();
		}
	}

	/// <summary>
	/// Hides the Component properties with cached lookups. The cache is filled on first access.
	/// </summary>
	public new Transform transform
	{
		get {
			if (this.mTransform == null) {
				this.mTransform = base.GetComponent<Transform>();
			}
			return this.mTransform;
		}
	}

	public new Rigidbody2D rigidbody2D
	{
		get
		{
			if (this.mRigidbody2D == null) {
				this.mRigidbody2D = base.GetComponent<Rigidbody2D>();
			}
			return this.mRigidbody2D;
		}
	}

	public virtual Rigidbody2D GetRigidBody2D()
	{
		return this.rigidbody2D;
	}
	public virtual BaseColoGameObject GetGameObject()
	{
		return this;
	}

	public void AddForceReceive(AddForceKey key, Vector2 force, ForceMode2D forceMode)
	{
		// A second force with the same key before the next Update is dropped. For example, several
		// wind ticks in one frame push only once.
		if (AddedForce.ContainsKey(key))
		{
			return;
		}
		this.AddedForce.Add(key, new AddForceParams(force, forceMode));
	}

	public virtual bool IsStageTrigger()
	{
		return true;
	}
}
