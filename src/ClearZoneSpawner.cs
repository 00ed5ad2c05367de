/*
 * Spawns a clear-zone prefab sized to the spawner's RectTransform and passes on requiredCount
 * before signalling completion.
 */
using UnityEngine;

public class ClearZoneSpawner : BaseObjectSpawner {
   
    public int requiredCount = 1;

    protected override void Start() {
        base.Start();
        SetRect();
        BaseClearZone clearZone = instance.GetComponent<BaseClearZone>();       
        clearZone.requiredCount = requiredCount;
        Finish();
    }

	/// <summary>
	/// Applies the spawner's sizeDelta to the instance's collider, its RectTransform and every
	/// direct child, so a 200×100 placeholder gives a 200×100 zone.
	/// </summary>
	protected virtual void SetRect() {
        RectTransform spawner = GetComponent<RectTransform>();
        BoxCollider2D collider = instance.GetComponent<BoxCollider2D>();        
        RectTransform rect = instance.GetComponent<RectTransform>();
        collider.size = spawner.sizeDelta;
        rect.sizeDelta = spawner.sizeDelta;
        SetChildRect(rect.sizeDelta);
    }

	protected void SetChildRect(Vector2 _sizeDelta) {
        foreach(Transform child in instance.transform) {
            child.GetComponent<RectTransform>().sizeDelta = _sizeDelta;
        }
    }

}
