/*
 * Clear zone that counts only objects tagged ClearItem, the same rule as its base class.
 */
using UnityEngine;

public class ClearZoneByClearItem : BaseClearZone {

    protected override GameObject GetTriggerObject(GameObject g)
    {
        if (g.tag == "ClearItem") {
            return g;
        }

        return null;
    }
}
