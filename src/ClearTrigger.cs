/*
 * Subclass of BaseClearTrigger that adds no members or behaviour.
 */
using UnityEngine;

public class ClearTrigger : BaseClearTrigger {
}
