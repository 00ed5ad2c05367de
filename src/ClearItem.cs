/*
 * Component with no members of its own, deriving from BaseColoGameObject.
 */
using UnityEngine;

public class ClearItem : BaseColoGameObject {
    
}
