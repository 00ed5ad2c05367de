/*
 * Spawns a spring prefab and passes on whether inertia is enabled before Finish.
 */
using UnityEngine;

public class SpringSpawner : BaseObjectSpawner {

    //スプリングの慣性が有効か
    public bool isInertiaEnable = true;

	protected override void Start () {
        base.Start();
        SpringItem spring = instance.GetComponent<SpringItem>();
        spring.isInertiaEnable = isInertiaEnable;
        Finish();
	}

}
