/*
 * Tests whether a spot is free of blocking colliders on the UI layer, using separate radii for
 * drawing and for creating. Both radii are distances from this object to two marker transforms, so
 * they scale with it. A collider blocks when it is solid or tagged UnDrawableZone. The
 * parameterless overloads test this object's own position, which ColoPanGenerator moves to the
 * pointer each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawableChecker : MonoBehaviour {
  CircleCollider2D collider;
  public Transform drawableRadiusPoint;
  public Transform creatableRadiusPoint;

  public float drawableRadius {
    get {
      return Vector2.Distance(transform.position, drawableRadiusPoint.position);
    }
  }
  public float creatableRadius {
    get {
      return Vector2.Distance(transform.position, creatableRadiusPoint.position);
    }
  }

  List<int> includeObjects = new List<int>();

  bool isDrawablePrevFrame;

  public int layerMask {
    get {
      // Mask with only the UI layer's bit set, so colliders on other layers are ignored.
      return 1 << LayerMask.NameToLayer("UI");
    }
  }

  public Collider2D[] GetAllColliders(Vector2 pos, float _radius) {
    Collider2D[] hitColliders = Physics2D.OverlapCircleAll(pos, _radius, layerMask);
    return hitColliders;
  }

  /// <summary>
  /// Unlike IsDrawable, only colliders tagged UnDrawableZone count here; solid ones do not.
  /// </summary>
  public bool IsUndrawbleZone(Vector2 pos) {
    Collider2D[] hitColliders = GetAllColliders(pos, drawableRadius);
    foreach(var col in hitColliders) {
      if(col.tag == "UnDrawableZone") {
        return true;
      }
    }
    return false;
  }

  public bool IsUndrawbleZone() {
    return IsUndrawbleZone(transform.position);
  }

  public bool IsDrawable(Vector2 pos) {
    Collider2D[] hitColliders = GetAllColliders(pos, drawableRadius);
    bool isDrawable = true;
    foreach(var col in hitColliders) {
      // A single blocker decides the result; untagged trigger colliders never block.
      if(!col.isTrigger || col.tag == "UnDrawableZone") {
        isDrawable = false;
      }
    }

    return (isDrawable);
  }

  public bool IsDrawable() {
    return IsDrawable(transform.position);
  }

  public bool IsCreatable(Vector2 pos) {
    Collider2D[] hitColliders = GetAllColliders(pos, creatableRadius);
    bool isCreatable = true;
    foreach(var col in hitColliders) {
      if(!col.isTrigger || col.tag == "UnDrawableZone") {
        isCreatable = false;
      }
    }

    return (isCreatable);
  }

  public bool IsCreatable() {
    return IsCreatable(transform.position);
  }

}
