/*
 * Base type for the pans, adding nothing to BaseColoGameObject.
 */
using UnityEngine;

public class BaseColoPan : BaseColoGameObject {
}
