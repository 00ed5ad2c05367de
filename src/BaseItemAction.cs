/*
 * Base type for stage item trigger behaviours, adding nothing to MonoBehaviour.
 */
using UnityEngine;

public class BaseItemAction : MonoBehaviour {
}
