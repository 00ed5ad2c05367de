/*
 * Spawns a pan character in the same steps as MaruPanSpawner. It applies characterId and moves
 * every layer to UI, and it can make the pan a clear item, strip its pan behaviour or freeze it
 * before calling Finish.
 */
using UnityEngine;

public class PetitPanSpawner : ObjectSpawner {

    public bool isClearItem;
    public bool isObject;
	public bool isKinematic;
    public int characterId = 1;

	protected override void Start () {
        base.Start();
        //キャラクター変更
        instance.GetComponent<BaseParentColoPan>().ChangeCharacter(characterId);
        // Applied recursively, so every child of the instance is on the UI layer, not only the
        // root.
        Utils.ChangeLayersRecursively(instance.transform, "UI");

        // ClearItemの場合Tagを設定する
        if(isClearItem) {
            instance.tag = "ClearItem";

            // ClearItemの場合"Aura"を表示する
            GameObject aura = Instantiate(Resources.Load<GameObject>(ResourceUtils.CHARACTER_PREFAB_DIR + "Aura/AuraEffect"));
            aura.transform.SetParent(instance.transform, false);
            BaseParentColoPan petit = instance.GetComponent<BaseParentColoPan>();
            petit.viewObj.transform.SetParent(aura.transform, false);
			petit.viewObj = aura;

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
            // Removes the pan behaviour after ChangeCharacter and the aura step have used it.
            Destroy(instance.GetComponent<BaseParentColoPan>());
        }
		// 動かないようにする方法
		if(isKinematic) {
			// Set only when the flag is true; otherwise the prefab's own setting stays.
			instance.GetComponent<BaseColoPan>().GetGameObject().rigidbody2D.isKinematic = isKinematic;
		}
        Finish();
	}

}
