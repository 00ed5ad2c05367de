// Stand-in for NGUI: NGUITools helpers and EventDelegate lists.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	// A copy of the prefab under parent, keeping the prefab's local position, rotation and scale.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.SetParent(parent.transform, false);
		go.layer = parent.layer;
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.SetParent(parent.transform, false);
		go.layer = parent.layer;
		return go.AddComponent<T>();
	}

	// Raises the panels under go; widgets only when there is no panel.
	public static void AdjustDepth(GameObject go, int adjustment)
	{
		UIPanel[] panels = go.GetComponentsInChildren<UIPanel>();
		foreach (UIPanel p in panels) p.depth += adjustment;
		if (panels.Length > 0) return;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) w.depth += adjustment;
	}

	// Detaches a GameObject from its parent at once; the object itself goes at the end of the frame.
	public static void Destroy(Object obj)
	{
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	readonly Callback call;
	public bool oneShot;
	// set in a scene or prefab: the method by name on a target, which a copy of the prefab points at its own copy
	MonoBehaviour target;
	string methodName;

	public EventDelegate(Callback call) { this.call = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	// Runs each delegate; one-shot ones are removed after running.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ) {
			EventDelegate d = list[i];
			if (d != null) {
				if (d.call != null) d.call();
				else if (d.target != null) d.target.SendMessage(d.methodName);
				if (i >= list.Count) break;
				if (list[i] != d) continue;
				if (d.oneShot) {
					list.RemoveAt(i);
					continue;
				}
			}
			i++;
		}
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		list.Clear();
		list.Add(del);
	}

	public static void Add(List<EventDelegate> list, Callback callback) { Add(list, callback, false); }

	public static void Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list.Exists(d => d != null && d.call == callback)) return;
		list.Add(new EventDelegate(callback) { oneShot = oneShot });
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list.Exists(d => d != null && d.call == ev.call)) return;
		list.Add(new EventDelegate(ev.call) { oneShot = oneShot });
	}
}
