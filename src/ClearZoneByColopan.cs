/*
 * Clear zone that counts pan characters, each kind switched on by its flag. A NobiPan is found
 * through its NobiPanSub part and stored as that part's parent, so several sub-parts share one
 * instance ID and count once.
 */
using UnityEngine;

public class ClearZoneByColopan : BaseClearZone {
    public bool PetitPan = true;
    public bool MaruPan = true;
    public bool NobiPan = true;


    protected override GameObject GetTriggerObject(GameObject g)
    {
        if (PetitPan && g.GetComponent<PetitPan>()) {
            return g;
        }
        if (MaruPan && g.GetComponent<MaruPan>()) {
            return g;
        }
        if (NobiPan && g.GetComponent<NobiPanSub>()) {
            return g.transform.parent.gameObject;
        }

        return null;
    }
}
