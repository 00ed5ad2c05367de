/*
 * Spawns a zone prefab and sizes its RectTransform and colliders to the spawner's sizeDelta.
 */
using UnityEngine;

public class ZoneSpawner : BaseObjectSpawner {

    protected override void Start() {
        base.Start();
        RectTransform spawner = GetComponent<RectTransform>();
        BoxCollider2D collider = instance.GetComponent<BoxCollider2D>();
        // GetComponentInChildren also searches the instance itself, so this can be the same
        // collider as the root one, and both lines then set one collider. Either collider may be
        // absent and is then skipped.
        BoxCollider2D childCollider = instance.GetComponentInChildren<BoxCollider2D>();
        
        RectTransform rect = instance.GetComponent<RectTransform>();
        if(collider) collider.size = spawner.sizeDelta;
        if(childCollider) childCollider.size = spawner.sizeDelta;
        rect.sizeDelta = spawner.sizeDelta;
        Finish();
    }

}
