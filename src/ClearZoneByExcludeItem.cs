/*
 * Counts ClearItem-tagged objects and switches while at most requiredCount are inside; with 1
 * required, zero or one item qualifies.
 */
using UnityEngine;

public class ClearZoneByExcludeItem : BaseClearZone {


    public override bool isSwitching {
        get { return triggetObjects.Count <= requiredCount; }
    }

    protected override GameObject GetTriggerObject(GameObject g)
    {
        if (g.tag == "ClearItem") {
            return g;
        }

        return null;
    }
}
