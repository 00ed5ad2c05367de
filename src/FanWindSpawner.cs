/*
 * Spawns a fan prefab and sets its wind box size, push strength and offset.
 */
using UnityEngine;

public class FanWindSpawner : BaseObjectSpawner {
    //押す力
    public float windPower = 10.0f;
    //風を押す横幅
    public float windX = 92.0f;
    //風を押す高さ
    public float windY = 140.0f;

    protected override void Start() {
		// Read before base.Start because Spawn resets the spawner's scale to one. A mirrored
		// spawner with scale x -1 turns a power of 10 into -10.
		windPower = transform.localScale.x < 0 ? windPower * -1 : windPower;
        base.Start();
        //プレハブ取得
        FanWindBrowAction fanController = instance.GetComponentInChildren<FanWindBrowAction>();
        GameObject executingBox = fanController.gameObject;
        BoxCollider2D boxCollider2D = executingBox.GetComponent<BoxCollider2D>();

        boxCollider2D.size = new Vector2(windX, windY);
        fanController.baseWindPower = windPower;
        // With windY 140, the box's local x becomes -40 - 70 = -110, and its y is kept.
        executingBox.transform.localPosition = new Vector2((-40.0f + -windY / 2.0f), executingBox.transform.localPosition.y);

        Finish();
    }


}
