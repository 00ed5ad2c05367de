/*
 * Counts objects currently inside a 2D trigger and reports isSwitching once the count reaches
 * requiredCount. Enter and exit events pass each collider's object through GetTriggerObject, which
 * subclasses override to choose what counts and which object to store. Entries are keyed by
 * instance ID, so a repeated enter adds nothing. Every two seconds of accumulated frame time,
 * Update drops entries whose object has been destroyed, which would otherwise stay counted.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseClearZone : MonoBehaviour {
    protected Dictionary<int, GameObject> triggetObjects = new Dictionary<int, GameObject>();

    private float clearningInterval = 0f;

    private readonly float CLEANING_OBJECTS_INTERVAL = 2f;

    public int requiredCount = 1;

    public virtual bool isSwitching {
        // Example: with requiredCount 2, one object inside gives false and a second gives true.
        get { return triggetObjects.Count >= requiredCount; }
    }


    public virtual void Update()
    {
        clearningInterval += Time.deltaTime;

        if (clearningInterval > CLEANING_OBJECTS_INTERVAL) {
            CleaningTriggerObjects();
            clearningInterval = 0f;
        }
    }

    private void AddTriggerObject(GameObject g)
    {
        GameObject target = GetTriggerObject(g);
        if (target != null && !triggetObjects.ContainsKey(target.GetInstanceID())) {
            triggetObjects.Add(target.GetInstanceID(), target);
        }
    }

    private void RemoveTriggerObject(GameObject g)
    {
        GameObject target = GetTriggerObject(g);

        if (target != null && triggetObjects.ContainsKey(target.GetInstanceID())) {
            triggetObjects.Remove(target.GetInstanceID());
        }
    }

    protected virtual GameObject GetTriggerObject(GameObject g)
    {
        if (g.tag == "ClearItem") {
            return g;
        }

        return null;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        AddTriggerObject(col.gameObject);
    }

    void OnTriggerExit2D(Collider2D col)
    {
        RemoveTriggerObject(col.gameObject);
    }


    public void CleaningTriggerObjects()
    {
        Debug.Log("clean");
        List<int> removeBuf = new List<int>();
        foreach (var kv in triggetObjects) {
            // Unity's overloaded == is true for a destroyed object, so this finds entries whose
            // object no longer exists.
            if (kv.Value == null) {
                removeBuf.Add(kv.Key);
            }
        }

        foreach (int id in removeBuf) {
            triggetObjects.Remove(id);
        }
    }
}
