// Stand-in for the Unity engine (UnityEngine): the host-facing Engine (registration, frame loop, scenes, input) and the
// object life cycle behind it (Awake/OnEnable/Start/Update/OnDisable/OnDestroy, coroutines, Invoke, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour mb; public string name; public float time; public int frame; }

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static Dictionary<(int, int), (Collider2D a, Collider2D b)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int quiet;
		static bool assetMode;
		static string pendingScene;
		static AsyncOperation pendingOp;
		internal static Vector3 pointer;
		internal static bool down, pDown, pUp;
		static bool nextDown, nextUp;
		static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static List<string> Log { get; } = new List<string>();
		public static string CurrentScene { get; private set; }
		public static IEnumerable<GameObject> Roots => objects.Where(g => g.tr.parentT == null).ToList();

		// ---- registration ----
		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static GameObject Prefab(string path, Action<GameObject> fill)
		{
			bool was = assetMode;
			assetMode = true;
			try
			{
				var g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				fill?.Invoke(g);
				assets[path] = g;
				return g;
			}
			finally { assetMode = was; }
		}
		public static void RegisterResource(string path, Object asset)
		{
			asset._name ??= path.Substring(path.LastIndexOf('/') + 1);
			assets[path] = asset;
		}

		// ---- running ----
		public static void Reset()
		{
			foreach (var o in assets.Values.Concat(objects))
			{
				o.destroyed = true;
				if (o is GameObject g) foreach (var c in g.GetComponentsInChildren<Component>(true)) { c.destroyed = true; c.go.destroyed = true; }
			}
			foreach (var l in new IList[] { objects, comps, destroyQueue, routines, invokes, Log, AudioSource.played }) l.Clear();
			assets.Clear();
			scenes.Clear();
			contacts.Clear();
			quiet = 0;
			assetMode = false;
			pendingScene = null;
			pendingOp = null;
			CurrentScene = null;
			Time.time = Time.deltaTime = 0;
			Time.frameCount = 0;
			pointer = Vector3.zero;
			down = pDown = pUp = nextDown = nextUp = false;
			nextKeys.Clear();
			keysUp.Clear();
			SetScreen(1136, 640);
			PlayerPrefs.data = null;
		}

		public static void Boot(string firstScene) => DoLoad(Check(firstScene));

		public static void Step(float dt)
		{
			Time.time += dt;
			Time.deltaTime = dt;
			Time.frameCount++;
			pDown = nextDown; pUp = nextUp; nextDown = nextUp = false;
			keysUp = nextKeys; nextKeys = new HashSet<KeyCode>();
			if (pendingOp != null && pendingOp.progress < 0.9f) pendingOp.progress = 0.9f;

			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour m && m.on && !m.started && !m.destroyed) { m.started = true; Msg(m, "Start"); }
			Contacts(); // the physics step comes before Update, as in Unity's frame
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour m && m.started && m.on && !m.destroyed) Msg(m, "Update");
			foreach (var a in comps.OfType<Animator>().ToArray())
				if (a.on && a.clipEvent != null && !a.fired && (a.t += dt * a.speed) >= a.clipLength) { a.fired = true; a.go.SendMessage(a.clipEvent); }
			foreach (var co in routines.ToArray())
				if (!co.done && Ready(co)) Advance(co);
			routines.RemoveAll(c => c.done);
			foreach (var i in invokes.ToArray())
				if (Time.frameCount > i.frame && Time.time >= i.time - 1e-5f && invokes.Remove(i))
				{
					// A name with no matching method is skipped silently here; Unity logs an error
					// saying the method couldn't be called.
					var m = Method(i.mb.GetType(), i.name, 0);
					if (m != null) Call(i.mb, m, null);
				}

			foreach (var co in routines.ToArray())
				if (!co.done && co.wait is WaitForEndOfFrame) Advance(co);
			routines.RemoveAll(c => c.done);
			while (destroyQueue.Count > 0)
			{
				var list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			if (pendingScene != null) { var s = pendingScene; pendingScene = null; DoLoad(s); }
			if (pendingOp != null && pendingOp.allowSceneActivation && pendingOp.progress >= 0.9f)
			{
				var op = pendingOp;
				pendingOp = null;
				DoLoad(op.scene);
				op.progress = 1;
				op.isDone = true;
			}
		}

		public static void Run(float seconds, float dt = 1 / 30f)
		{
			for (int n = Math.Max(1, (int)Math.Ceiling(seconds / dt - 1e-3)); n > 0; n--) Step(dt);
		}

		public static bool RunUntil(Func<bool> cond, float maxSeconds = 10, float dt = 1 / 30f)
		{
			var sw = System.Diagnostics.Stopwatch.StartNew();
			while (!cond())
			{
				if (sw.Elapsed.TotalSeconds > maxSeconds) return cond();
				Step(dt);
				Thread.Sleep(5);
			}
			return true;
		}

		public static void LoadScene(string name) => pendingScene = Check(name);
		internal static AsyncOperation LoadAsync(string name) => pendingOp = new AsyncOperation { scene = Check(name) };

		static string Check(string name) =>
			scenes.ContainsKey(name) ? name : throw new ArgumentException("Scene '" + name + "' is not registered (Engine.RegisterScene); known: " + string.Join(", ", scenes.Keys));

		static void DoLoad(string name)
		{
			foreach (var g in Roots) if (!g.keep) DestroyNow(g);
			CurrentScene = name;
			quiet++;
			try { scenes[name](); }
			finally { quiet--; }
			foreach (var g in objects.ToArray())
				if (g.Active && !g.destroyed)
					foreach (var c in g.comps.ToArray()) if (g.Active) Wake(c);
		}

		// ---- input / screen / app ----
		public static void SetPointer(Vector3 screenPos, bool down)
		{
			pointer = screenPos;
			if (down && !Engine.down) nextDown = true;
			if (!down && Engine.down) nextUp = true;
			Engine.down = down;
		}
		public static void PressKey(KeyCode key) => nextKeys.Add(key);
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);
		public static void Quit() { Broadcast("OnApplicationQuit", null); PlayerPrefs.Save(); }
		static void Broadcast(string msg, object arg)
		{
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour m && !m.destroyed && Method(m.GetType(), msg, 1) is MethodInfo mi) Call(m, mi, arg);
		}

		// ---- life cycle ----
		internal static void Created(GameObject g)
		{
			if (assetMode) g.asset = true;
			else objects.Add(g);
		}

		internal static bool CanWake(GameObject g) => !g.asset && quiet == 0 && !g.destroyed && g.Active;

		internal static void Wake(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour m) Msg(m, "Awake");
			}
			if (c is Behaviour b && b._enabled && !b.on && !b.destroyed && b.go.Active)
			{
				b.on = true;
				if (b is MonoBehaviour m) Msg(m, "OnEnable");
				b.Enabled();
			}
		}

		static void Sleep(Component c, bool stop)
		{
			if (c is Behaviour b && b.on)
			{
				b.on = false;
				if (b is MonoBehaviour m) Msg(m, "OnDisable");
			}
			if (stop && c is MonoBehaviour mb) StopCoroutines(mb);
		}

		static void WakeTree(GameObject g)
		{
			foreach (var c in g.comps.ToArray())
				if (g.Active) Wake(c);
			foreach (var ch in g.tr.children.ToArray())
				if (ch.go.Active) WakeTree(ch.go);
		}

		static void SleepTree(GameObject g)
		{
			foreach (var c in g.comps.ToArray()) Sleep(c, true);
			foreach (var ch in g.tr.children.ToArray())
				if (ch.go.self) SleepTree(ch.go);
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			bool now = g.Active;
			if (was && !now) SleepTree(g);
			else if (!was && now && CanWake(g)) WakeTree(g);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.go == null) return;
			if (!b._enabled) Sleep(b, false);
			else if (CanWake(b.go)) Wake(b);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (var co in routines) if (co.owner == mb) co.done = true;
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			if ((o as GameObject ?? (o as Component)?.go)?.asset == true) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			if (o is GameObject g)
			{
				if (g.Active) SleepTree(g);
				var all = g.GetComponentsInChildren<Transform>(true).Select(t => t.go).ToList();
				foreach (var x in all)
					foreach (var c in x.comps.ToArray())
						if (c is MonoBehaviour m && m.awoken && !m.destroyed) Msg(m, "OnDestroy");
				g.tr.parentT?.children.Remove(g.tr);
				g.tr.parentT = null;
				foreach (var x in all)
				{
					x.destroyed = true;
					foreach (var c in x.comps) Forget(c);
				}
				objects.RemoveAll(x => x.destroyed);
			}
			else if (o is Component c)
			{
				// Destroying a Transform is silently ignored in this stub; Unity logs an error and
				// leaves the Transform in place.
				if (c is Transform) return;
				Sleep(c, true);
				if (c is MonoBehaviour m && m.awoken) Msg(m, "OnDestroy");
				c.go?.comps.Remove(c);
				Forget(c);
			}
			else o.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			comps.Remove(c);
			if (c is MonoBehaviour m)
			{
				StopCoroutines(m);
				invokes.RemoveAll(i => i.mb == m);
			}
		}

		// ---- messages ----
		internal static MethodInfo Method(Type t, string name, int args)
		{
			if (methods.TryGetValue((t, name, args), out var found)) return found;
			for (var x = t; x != null && x != typeof(MonoBehaviour) && found == null; x = x.BaseType)
				foreach (var m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name != name || m.IsGenericMethodDefinition || n > args) continue;
					if (found == null || n == args) found = m;
				}
			return methods[(t, name, args)] = found;
		}

		internal static void Msg(MonoBehaviour m, string name)
		{
			var mi = Method(m.GetType(), name, 0);
			if (mi != null) Call(m, mi, null);
		}

		static void Call(MonoBehaviour m, MethodInfo mi, object arg)
		{
			try { mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
		}

		internal static void Send(GameObject g, string name, object value)
		{
			if (g.destroyed || !g.Active) return;
			foreach (var c in g.comps.ToArray())
				if (c is MonoBehaviour m && !m.destroyed && Method(m.GetType(), name, 1) is MethodInfo mi) Call(m, mi, value);
		}

		// ---- coroutines ----
		internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator e, string method)
		{
			if (e == null) return null;
			if (mb.go == null || mb.destroyed || !mb.go.Active)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.go?._name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, method = method };
			co.stack.Push(e);
			routines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.wait = null;
			try
			{
				while (!co.done)
				{
					var e = co.stack.Peek();
					if (!e.MoveNext())
					{
						co.stack.Pop();
						co.done = co.stack.Count == 0;
						continue;
					}
					if (e.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
					co.wait = e.Current;
					co.frame = Time.frameCount;
					if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
					return;
				}
			}
			catch (Exception ex)
			{
				co.done = true;
				Debug.LogError(ex.ToString());
			}
		}

		static bool Ready(Coroutine co) => co.wait switch
		{
			Coroutine c => c.done,
			WWW w => w.isDone,
			AsyncOperation a => a.isDone,
			WaitForEndOfFrame _ => false,
			WaitForSeconds _ => Time.frameCount > co.frame && Time.time >= co.until - 1e-5f,
			_ => Time.frameCount > co.frame,
		};

		// ---- physics messages ----
		static void Contacts()
		{
			var cols = comps.OfType<Collider2D>().Where(c => c.on).ToArray();
			foreach (var c in cols) c.Cache();
			var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
			var now = new Dictionary<(int, int), (Collider2D a, Collider2D b)>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if (a.go == b.go || (bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j] || !a.Overlaps(b)) continue;
					now[a.id < b.id ? (a.id, b.id) : (b.id, a.id)] = (a, b);
				}
			// Non-trigger pairs get only OnCollisionEnter2D, once, when the contact begins. Unity
			// also sends OnCollisionStay2D while the contact lasts and OnCollisionExit2D when it
			// ends.
			foreach (var kv in now)
			{
				var (a, b) = kv.Value;
				bool trigger = a.isTrigger || b.isTrigger;
				if (contacts.ContainsKey(kv.Key))
				{
					if (trigger) { Send(a.go, "OnTriggerStay2D", b); Send(b.go, "OnTriggerStay2D", a); }
				}
				else if (trigger) { Send(a.go, "OnTriggerEnter2D", b); Send(b.go, "OnTriggerEnter2D", a); }
				else { Send(a.go, "OnCollisionEnter2D", new Collision2D(b)); Send(b.go, "OnCollisionEnter2D", new Collision2D(a)); }
			}
			foreach (var kv in contacts)
			{
				var (a, b) = kv.Value;
				if (!now.ContainsKey(kv.Key) && a.on && b.on && !a.destroyed && !b.destroyed && (a.isTrigger || b.isTrigger))
				{ Send(a.go, "OnTriggerExit2D", b); Send(b.go, "OnTriggerExit2D", a); }
			}
			contacts = now;
		}

		// ---- queries ----
		internal static IEnumerable<Object> FindAll(Type t) => t == typeof(GameObject)
			? objects.Where(g => g.Active).ToList()
			: comps.Where(c => t.IsInstanceOfType(c) && !c.destroyed && c.go.Active).ToList<Object>();

		internal static GameObject Find(string name)
		{
			var parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			return objects.FirstOrDefault(g =>
			{
				if (!g.Active) return false;
				var t = g.tr;
				for (int i = parts.Length - 1; i >= (rooted ? 1 : 0); i--, t = t.parentT)
					if (t == null || t.go._name != parts[i]) return false;
				return !rooted || t == null;
			});
		}

		// ---- Instantiate ----
		internal static Object Clone(Object o)
		{
			if (!o) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = o as GameObject ?? (o as Component)?.go;
			if (src == null) return o.CloneSelf();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			quiet++;
			try
			{
				copy = CopyTree(src, map, null);
				copy._name = src._name + "(Clone)";
				foreach (var kv in map.ToArray())
					if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
			}
			finally { quiet--; }
			if (CanWake(copy)) WakeTree(copy);
			return (Object)map[o];
		}

		static GameObject CopyTree(GameObject s, Dictionary<object, object> map, Transform parent)
		{
			var g = new GameObject(s._name) { tag = s.tag, layer = s.layer, self = s.self };
			if (s.tr is RectTransform) g.SetTransform(new RectTransform());
			map[s] = g;
			map[s.tr] = g.tr;
			g.tr.lp = s.tr.lp; g.tr.lr = s.tr.lr; g.tr.ls = s.tr.ls;
			if (parent != null) { g.tr.parentT = parent; parent.children.Add(g.tr); }
			foreach (var c in s.comps)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
				g.Attach(n);
				map[c] = n;
			}
			foreach (var ch in s.tr.children) CopyTree(ch.go, map, g.tr);
			return g;
		}

		/// <summary>
		/// Every instance field is copied, private or not, down to the engine base types. Unity's
		/// Instantiate carries over only serialized fields, so there a non-serialized private field
		/// keeps the new component's initial value.
		/// </summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (var t = src.GetType(); t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
				&& t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Copy(f.GetValue(src), map, out var v)) f.SetValue(dst, v);
		}

		// Object references inside the copied tree point into the copy; arrays, lists and [Serializable] classes are copied;
		// other reference values (dictionaries, runtime state) keep the new component's own initial value.
		static bool Copy(object v, Dictionary<object, object> map, out object r)
		{
			r = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (map.TryGetValue(v, out var m)) { r = m; return true; }
			if (v is Object) return true;
			var t = v.GetType();
			if (v is Delegate d)
			{
				if (d.Target != null && d.GetInvocationList().Length == 1 && map.TryGetValue(d.Target, out var target))
					r = Delegate.CreateDelegate(t, target, d.Method);
				return true;
			}
			if (v is Array a && a.Rank == 1)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = r = n;
				for (int i = 0; i < a.Length; i++) { Copy(a.GetValue(i), map, out var e); n.SetValue(e, i); }
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				map[v] = r = n;
				foreach (var x in (IList)v) { Copy(x, map, out var e); n.Add(e); }
				return true;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
			{
				var n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = r = n;
				CopyFields(v, n, map);
				return true;
			}
			return false;
		}
	}
}
