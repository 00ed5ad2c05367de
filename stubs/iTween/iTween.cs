// Stand-in for iTween: scale and shake tweens run as a component on their target, linear, with pingPong loops and oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }
	public enum LoopType { none, pingPong }

	enum Kind { Scale, Shake }

	Kind kind;
	Vector3 from, to, amount;
	float time, elapsed;
	LoopType loop;
	string oncomplete;
	GameObject oncompletetarget;

	// Keys are taken in lower case, as iTween does ("easeType" and "easetype" are the same key).
	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLower()] = args[i + 1];
		return h;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, Kind.Scale, args);
		t.from = target.transform.localScale;
		t.to = Axes(args, t.from);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, Kind.Scale, args);
		t.to = target.transform.localScale;
		t.from = Axes(args, t.to);
		target.transform.localScale = t.from;
	}

	// Shakes around the start position by up to x, y, z, fading out over time, then puts it back.
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, Kind.Shake, args);
		t.from = target.transform.localPosition;
		t.amount = Axes(args, Vector3.zero);
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.enabled = false;
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.enabled = true;
	}

	// A new tween replaces a running one of the same kind on the target.
	static iTween Launch(GameObject target, Kind kind, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>()) {
			if (old.kind == kind) Destroy(old);
		}
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		object lt = args["looptype"];
		t.loop = lt is LoopType ? (LoopType)lt : lt != null ? (LoopType)Enum.Parse(typeof(LoopType), lt.ToString(), true) : LoopType.none;
		t.oncomplete = args["oncomplete"] as string;
		t.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
		return t;
	}

	static Vector3 Axes(Hashtable args, Vector3 v)
	{
		if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		bool done = loop == LoopType.none && elapsed >= time;
		float p = time > 0 ? elapsed / time : 1f;
		if (loop == LoopType.pingPong) p = p % 2f > 1f ? 2f - p % 2f : p % 2f;
		else p = Mathf.Min(p, 1f);

		if (kind == Kind.Scale) transform.localScale = Vector3.Lerp(from, to, p);
		else if (done) transform.localPosition = from;
		else {
			float fade = 1f - p;
			transform.localPosition = from + new Vector3(UnityEngine.Random.Range(-amount.x, amount.x) * fade,
				UnityEngine.Random.Range(-amount.y, amount.y) * fade, UnityEngine.Random.Range(-amount.z, amount.z) * fade);
		}

		if (done) {
			Destroy(this);
			if (oncomplete != null) oncompletetarget.SendMessage(oncomplete);
		}
	}
}
