/*
 * Spawns a clear zone that also records which pan kinds it accepts and whether its visual children
 * are kept.
 */
using UnityEngine;

public class ClearZoneByColoPanSpawner : ClearZoneSpawner {

    public bool PetitPan = true;
    public bool MaruPan = true;
    public bool NobiPan = true;
    public bool isViewable = true;

	
    protected override void Start() {
        // base.Start is ClearZoneSpawner.Start, which already sizes the zone, sets requiredCount
        // and calls Finish. Listeners are therefore notified before the pan flags are set, and the
        // later Finish invokes only the empty delegate.
        base.Start();
        SetRect();
        ClearZoneByColopan clearZone = instance.GetComponent<ClearZoneByColopan>();       
        clearZone.requiredCount = requiredCount;
        clearZone.PetitPan = PetitPan;
        clearZone.MaruPan = MaruPan;
        clearZone.NobiPan = NobiPan;
        if(!isViewable) {
            foreach(Transform child in instance.transform) Destroy(child.gameObject);
        }
        Finish();
    }

}
