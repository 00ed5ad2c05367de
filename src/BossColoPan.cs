/*
 * Pan type that adds nothing to BaseColoGameObject.
 */
using UnityEngine;

public class BossColoPan : BaseColoGameObject
{
}
