// The host's side of the engine: registers the scenes and prefabs, boots, steps frames in real
// time, and carries out the typed commands. Tests drive the game through the same calls.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class GameHost
{
	/// <summary>
	/// One stopwatch for the whole process; Frame and Wait both measure real time against it, so
	/// their spans and frame deltas agree.
	/// </summary>
	static readonly Stopwatch clock = Stopwatch.StartNew();
	/// <summary>
	/// Set by Boot and by every Frame, so each frame's delta counts from the end of the one before
	/// it.
	/// </summary>
	static double last;

	public static void Setup()
	{
		// The engine is reset before the scenes and prefabs are registered, so the registrations
		// go into the freshly reset engine.
		Engine.Reset();
		Scenes.RegisterAll();
	}

	public static void Boot()
	{
		Setup();
		Engine.Boot("Title");
		// The clock is read after the boot, so the time the boot took does not count toward the
		// first frame's delta.
		last = clock.Elapsed.TotalSeconds;
	}

	// one frame, as long as the real time since the last one
	public static void Frame()
	{
		double now = clock.Elapsed.TotalSeconds;
		// The delta is clamped to between 0.001 and 0.1 seconds: after a 0.5 s stall the step is
		// still 0.1, and two calls in the same instant still step 0.001, so the engine never gets
		// zero.
		Engine.Step((float)Math.Min(Math.Max(now - last, 0.001), 0.1));
		last = now;
	}

	public static void Wait(float seconds)
	{
		double end = clock.Elapsed.TotalSeconds + seconds;
		// Runs a frame about every 15 ms, plus each frame's own cost, until the span has passed; a
		// zero or negative span runs no frame.
		while (clock.Elapsed.TotalSeconds < end) {
			Frame();
			System.Threading.Thread.Sleep(15);
		}
	}

	// false once the app quits
	public static bool Execute(string line)
	{
		// Empty entries are dropped, so repeated spaces don't matter and a blank line does
		// nothing. A missing argument, as in "wait" alone, throws IndexOutOfRangeException, and a
		// bad number throws FormatException; neither is caught here.
		var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return true;
		switch (a[0]) {
		case "wait": Wait(F(a[1])); break;
		case "tap": Console.WriteLine(Tap(a[1]) ? "tapped " + a[1] : "nothing to tap: " + a[1]); break;
		case "drag": Drag(a.Skip(1).Select(P).ToArray()); break;
		case "hold": Hold(P(a[1]), F(a[2])); break;
		// The key name matches a KeyCode member regardless of case, and two frames run after the
		// press.
		case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Frame(); Frame(); break;
		case "pause": Engine.Pause(true); break;
		case "resume": Engine.Pause(false); break;
		case "move": Console.WriteLine(Move(a[1], F(a[2]), F(a[3])) ? "moved " + a[1] : "nothing to move: " + a[1]); break;
		case "look": Console.Write(Look()); break;
		// Only quit returns false, which tells the caller to stop reading commands.
		case "quit": Engine.Quit(); return false;
		default: Console.WriteLine("commands: wait S, tap NAME, drag X,Y X,Y ..., hold X,Y S, key NAME, pause, resume, move NAME X Y, look, quit"); break;
		}
		return true;
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same way whatever the machine's locale is.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	/// <summary>
	/// Reads "X,Y" as a point with z 0; "120,-40" gives (120, -40, 0), and a missing Y throws.
	/// </summary>
	static Vector3 P(string s) { var p = s.Split(','); return new Vector3(F(p[0]), F(p[1]), 0); }

	public static IEnumerable<GameObject> Active()
	{
		// A depth-first walk: the roots, and later each object's children, are pushed in reverse
		// so that they pop in their own order. An object whose activeSelf is false is never
		// pushed, so nothing under it is reached. Every object this yields, and each of its
		// ancestors, has activeSelf set, and null roots are skipped.
		var stack = new Stack<Transform>(Engine.Roots.Where(r => r != null && r.activeSelf).Select(r => r.transform).Reverse());
		while (stack.Count > 0) {
			var t = stack.Pop();
			yield return t.gameObject;
			for (int i = t.childCount - 1; i >= 0; i--) if (t.GetChild(i).gameObject.activeSelf) stack.Push(t.GetChild(i));
		}
	}

	public static GameObject Find(string name)
	{
		// Gives the first match in Active's order, or null when no active object has that name.
		return Active().FirstOrDefault(g => g.name == name);
	}

	// a finger on a button: only an active one, not under a cover or a non-interactable canvas
	public static bool Tap(string name)
	{
		// The matches are copied into a list before any handler runs, because a click can change
		// the hierarchy that Active walks lazily. Objects with the name are tried in turn. Within
		// one object, an enabled UIButton is tried first, then a uGUI Button, then a level icon.
		// The first object that is not blocked and has one of these gets the click and one frame.
		foreach (var go in Active().Where(g => g.name == name).ToList()) {
			if (Blocked(go)) continue;
			var ngui = go.GetComponent<UIButton>();
			if (ngui != null && ngui.isEnabled) { EventDelegate.Execute(ngui.onClick); Frame(); return true; }
			var ugui = go.GetComponent<UnityEngine.UI.Button>();
			if (ugui != null) { ugui.onClick.Invoke(); Frame(); return true; }
			var icon = go.GetComponent<MadLevelManager.MadLevelIcon>();
			if (icon != null) { icon.OnTap(); Frame(); return true; }
		}
		return false;
	}

	static bool Blocked(GameObject go)
	{
		// A CanvasGroup that is not interactable, on the object itself or on any ancestor, blocks
		// the tap.
		for (var t = go.transform; t != null; t = t.parent) {
			var group = t.GetComponent<CanvasGroup>();
			if (group != null && !group.interactable) return true;
		}
		// When a ScreenCover is active, the last one in Active order decides: only objects under
		// that cover's parent can be tapped. A button placed beside the cover under the same
		// parent passes, and a button elsewhere in the scene is blocked.
		var cover = Active().LastOrDefault(g => g.name == "ScreenCover");
		return cover != null && !go.transform.IsChildOf(cover.transform.parent);
	}

	public static void Drag(params Vector3[] points)
	{
		// Presses at each point in turn, one frame per point, then releases at the last point; an
		// empty array throws at the release.
		for (int i = 0; i < points.Length; i++) {
			Engine.SetPointer(points[i], true);
			Frame();
		}
		Engine.SetPointer(points[points.Length - 1], false);
		Frame();
	}

	public static void Hold(Vector3 point, float seconds)
	{
		Engine.SetPointer(point, true);
		// The pointer stays down at the same point through real-time frames for the whole span,
		// and only then is released.
		Wait(seconds);
		Engine.SetPointer(point, false);
		Frame();
	}

	public static bool Move(string name, float x, float y)
	{
		var go = Find(name);
		if (go == null) return false;
		// Moves the first active object with that name; z is kept, so only x and y change.
		go.transform.position = new Vector3(x, y, go.transform.position.z);
		return true;
	}

	// the active objects, with the text their labels show
	public static string Look()
	{
		var sb = new StringBuilder("scene " + Engine.CurrentScene + "\n");
		foreach (var go in Active()) {
			int depth = 0;
			// Indents two spaces for each ancestor, so the output follows the hierarchy.
			for (var t = go.transform.parent; t != null; t = t.parent) depth++;
			sb.Append(' ', depth * 2).Append(go.name);
			var label = go.GetComponent<UILabel>();
			var text = go.GetComponent<UnityEngine.UI.Text>();
			// When an object has both, the UILabel's text is printed rather than the uGUI Text's.
			if (label != null) sb.Append(" \"").Append(label.text).Append('"');
			else if (text != null) sb.Append(" \"").Append(text.text).Append('"');
			sb.Append('\n');
		}
		return sb.ToString();
	}
}
