/*
 * Adds nothing to BaseObjectSpawner; it is the shared base of the pan spawners.
 */
using UnityEngine;

public class ObjectSpawner : BaseObjectSpawner {
}
