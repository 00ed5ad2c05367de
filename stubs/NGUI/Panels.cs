// Stand-in for NGUI: UIRoot, UIPanel, UIScrollView, UIGrid and UICenterOnChild.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
	public int depth;
	// Size of the clip area in local units; zero means the screen size in pixels.
	public Vector2 size;
	// Centre of the clip area in local units (moved against the panel when a scroll view scrolls).
	public Vector2 clipOffset;

	// Bottom-left, top-left, top-right, bottom-right of the clip area in world space.
	public Vector3[] worldCorners {
		get {
			Vector2 s = size == Vector2.zero ? new Vector2(Screen.width, Screen.height) : size;
			float x0 = clipOffset.x - s.x / 2, x1 = clipOffset.x + s.x / 2;
			float y0 = clipOffset.y - s.y / 2, y1 = clipOffset.y + s.y / 2;
			return new Vector3[] {
				transform.TransformPoint(new Vector3(x0, y0, 0)), transform.TransformPoint(new Vector3(x0, y1, 0)),
				transform.TransformPoint(new Vector3(x1, y1, 0)), transform.TransformPoint(new Vector3(x1, y0, 0))
			};
		}
	}

	public void Refresh() { }
}

public class UIScrollView : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Alphabetic, Custom }

	public Sorting sorting = Sorting.None;
	public Comparison<Transform> onCustomSort;
	public bool animateSmoothly;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Lays the active children out in a row, ordered by onCustomSort (Custom) or by name.
	public void Reposition()
	{
		var list = new List<Transform>();
		foreach (Transform t in transform) {
			if (t.gameObject.activeInHierarchy) list.Add(t);
		}
		if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
		else list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++) {
			list[i].localPosition = new Vector3(i * cellWidth, 0, list[i].localPosition.z);
		}
	}
}

// Sits on the grid; scrolls the scroll view (this object or a parent) so a child is at the panel's centre.
public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }

	UIPanel Panel()
	{
		for (Transform t = transform; t != null; t = t.parent) {
			if (t.GetComponent<UIScrollView>() != null) return t.GetComponent<UIPanel>();
		}
		return null;
	}

	static Vector3 Centre(UIPanel p)
	{
		Vector3[] c = p.worldCorners;
		return Vector3.Lerp(c[0], c[2], 0.5f);
	}

	public void Recenter()
	{
		UIPanel p = Panel();
		Vector3 centre = Centre(p);
		Transform best = null;
		float bestDistance = float.MaxValue;
		foreach (Transform t in transform) {
			if (!t.gameObject.activeInHierarchy) continue;
			Vector3 d = t.position - centre;
			float distance = d.x * d.x + d.y * d.y;
			if (distance < bestDistance) {
				bestDistance = distance;
				best = t;
			}
		}
		if (best != null) CenterOn(best);
	}

	// Moves the panel's object by the gap and shifts the clip area back, so the clip area stays put on screen.
	public void CenterOn(Transform target)
	{
		UIPanel p = Panel();
		Transform pt = p.transform;
		Vector3 centre = Centre(p);
		Vector3 gap = centre - target.position;
		gap.z = 0;
		pt.position += gap;
		Vector3 local = pt.InverseTransformPoint(centre);
		p.clipOffset = new Vector2(local.x, local.y);
		centeredObject = target.gameObject;
	}
}
