/*
 * Keeps every Renderer on this object on the serialized sorting layer name and order, both in play
 * mode and in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(Renderer))]
public class SortingLayer : MonoBehaviour {
    [SerializeField]
    private int orderInLayer;
    private Renderer _renderer;

    [SortingLayerAttribute]
    [SerializeField]
    private string layerName = "Default";

    private void Awake () {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    /// <summary>
    /// Runs when values change in the inspector and pushes them through the setters, so renderers
    /// update in the editor too.
    /// </summary>
    private void OnValidate () {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    public string LayerName {
        get { return layerName; }
        set {
            layerName = value;
            foreach (var r in GetComponents<Renderer>()) {
                r.sortingLayerName = layerName;
            }
        }
    }

    public int OrderInLayer {
        get { return orderInLayer; }
        set {
            orderInLayer = value;
            foreach (var r in GetComponents<Renderer>()) {
                r.sortingOrder = orderInLayer;
            }
        }
    }

}

/// <summary>
/// Marker attribute with no members, placed on layerName.
/// </summary>
class SortingLayerAttribute : PropertyAttribute {

}
