/*
 * Spawns a pan character, switches its look to characterId and all its layers to UI. It can also
 * make the pan a clear item, strip its pan behaviour or freeze it before calling Finish.
 */
using UnityEngine;

public class MaruPanSpawner : ObjectSpawner {

	public bool isClearItem;
	public bool isObject;
	public bool isKinematic;
	public int characterId = 1;

	protected override void Start () {
		base.Start();
		//キャラクター変更
		instance.GetComponent<BaseParentColoPan>().ChangeCharacter(characterId);
		Utils.ChangeLayersRecursively(instance.transform, "UI");
		
		// ClearItemの場合Tagを設定する
		if(isClearItem) {
			instance.tag = "ClearItem";
			
			// ClearItemの場合"Aura"を表示する
			GameObject aura = Instantiate(Resources.Load<GameObject>(ResourceUtils.CHARACTER_PREFAB_DIR + "Aura/AuraEffect"));
			aura.transform.SetParent(instance.transform, false);
			BaseParentColoPan maru = instance.GetComponent<BaseParentColoPan>();
			maru.viewObj.transform.SetParent(aura.transform, false);
			maru.viewObj = aura;

			// ClearItemに標準コロパンと同じ物理設定をする
			GameObject original = Resources.Load<GameObject>("ColoGame/Items/Base/ClearItem");
			Rigidbody2D originalRidgidBody = original.GetComponent<Rigidbody2D>();
			Rigidbody2D instanceRigidBody = instance.GetComponent<Rigidbody2D>();
			instanceRigidBody.mass = originalRidgidBody.mass;
			instanceRigidBody.drag = originalRidgidBody.drag;
			instanceRigidBody.angularDrag = originalRidgidBody.angularDrag;
			CircleCollider2D buletPanCollider = instance.GetComponent<CircleCollider2D>();
			buletPanCollider.sharedMaterial = original.GetComponent<CircleCollider2D>().sharedMaterial;
		}
		if(isObject) {
			// Comes after ChangeCharacter and the aura step, which both use this component.
			Destroy(instance.GetComponent<BaseParentColoPan>());
		}
		// 動かないようにする方法
		if(isKinematic) {
			instance.GetComponent<BaseColoPan>().GetGameObject().rigidbody2D.isKinematic = isKinematic;
		}
		Finish();
	}
	
}
