/*
 * Empty MonoBehaviour that ClearTrigger derives from; it adds no behaviour.
 */
using UnityEngine;

public class BaseClearTrigger : MonoBehaviour {
 
}
