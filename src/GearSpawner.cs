/*
 * Spawns a gear prefab and copies the rotation direction and speed to its GearItem before Finish.
 */
using UnityEngine;

public class GearSpawner : BaseObjectSpawner {

    public GearItem.GearRotate rotate;
    public float rotateSpeed = 1.0f;

    protected override void Start() {
        base.Start();
        GearItem gear = instance.GetComponent<GearItem>();
        gear.rotate = rotate;
        gear.rotateSpeed = rotateSpeed;
        Finish();
    }


}
