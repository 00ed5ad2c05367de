/*
 * Base for placeholders that create a prefab instance in their own place and then announce
 * completion. Subclasses override Start, call base.Start, configure the instance and then call
 * Finish.
 */
using UnityEngine;

public class BaseObjectSpawner : MonoBehaviour {

    public GameObject prefab;
    protected GameObject instance;

    // ロード完了時に発火するイベント
    public delegate void OnSpawned();
    public OnSpawned onSpawned = delegate() { };
    
    virtual protected void Start() {
        RemoveImage();
        Spawn();
    }

    private void RemoveImage() {
        UnityEngine.UI.Image image = gameObject.GetComponent<UnityEngine.UI.Image>();
        if(image != null) Destroy(image);
    }

    /// <summary>
    /// The instance takes the spawner's scale as its local scale and the spawner is reset to one,
    /// so the instance is not scaled twice. For example, a spawner at scale 2 gives an instance at
    /// scale 2 under a parent at 1.
    /// </summary>
    protected void Spawn() {
        instance = Instantiate(prefab);
        instance.transform.SetParent(transform);
        instance.transform.position = transform.position;
        instance.transform.rotation = transform.rotation;
        instance.transform.localScale = transform.localScale;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Replacing the delegate makes any later Finish a no-op and drops the listeners.
    /// </summary>
    protected void Finish() {
        onSpawned();
        onSpawned = delegate() { };
    }
}
