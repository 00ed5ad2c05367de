// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, tags, layers, Find, SendMessage) and LayerMask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal Transform tr;
		internal List<Component> comps = new List<Component>();
		internal bool self = true, asset, keep;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			_name = name;
			Engine.Created(this);
			Attach(tr = new Transform());
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components) AddComponent(t);
		}

		public GameObject gameObject => this;
		public Transform transform => tr;
		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity throws for a tag that is not defined
		/// in the project.
		/// </summary>
		public string tag { get => _tag; set => _tag = value; }
		public int layer { get; set; }
		public bool CompareTag(string tag) => _tag == tag;
		public bool activeSelf { get { Check(); return self; } }
		public bool activeInHierarchy => Active;
		internal bool Active => self && (tr.parentT == null || tr.parentT.go.Active);
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = Active;
			self = value;
			Engine.ActiveChanged(this, was);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			if (!asset && !(c is Transform)) Engine.comps.Add(c);
		}

		internal void SetTransform(Transform n)
		{
			var o = tr;
			n.lp = o.lp; n.lr = o.lr; n.ls = o.ls; n.parentT = o.parentT; n.children = o.children;
			foreach (var c in n.children) c.parentT = n;
			if (o.parentT != null) o.parentT.children[o.parentT.children.IndexOf(o)] = n;
			n.go = this;
			comps[comps.IndexOf(o)] = n;
			tr = n;
			o.destroyed = true;
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(tr is RectTransform)) SetTransform(new RectTransform());
				return tr;
			}
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (Engine.CanWake(this)) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>()
		{
			foreach (var c in comps) if (c is T t) return t;
			return default;
		}
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

		void Collect<T>(List<T> list, bool inactive, bool first)
		{
			if (!inactive && !Active) return;
			foreach (var c in comps)
				if (c is T t) { list.Add(t); if (first) return; }
			foreach (var ch in tr.children)
			{
				ch.go.Collect(list, inactive, first);
				if (first && list.Count > 0) return;
			}
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(l, includeInactive, true);
			return l.FirstOrDefault();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(l, includeInactive, false);
			return l.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (var t = tr; t != null; t = t.parentT)
				foreach (var c in t.go.comps) if (c is T r) return r;
			return default;
		}

		/// <summary>
		/// A message that no component handles is dropped silently here; Unity logs an error by
		/// default.
		/// </summary>
		public void SendMessage(string methodName, object value = null) => Engine.Send(this, methodName, value);

		public static GameObject Find(string name) => Engine.Find(name);
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{ { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
		/// <summary>
		/// An unknown name gets the next number, layers.Count + 3, so the first one gives 8 (five
		/// names are preset); once that passes 31 it returns -1. Unity returns -1 for any name not
		/// defined in the project.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (!layers.TryGetValue(layerName, out int i))
			{
				i = layers.Count + 3;
				if (i > 31) return -1;
				layers[layerName] = i;
			}
			return i;
		}
		public static int GetMask(params string[] layerNames) => layerNames.Sum(n => NameToLayer(n) < 0 ? 0 : 1 << NameToLayer(n));
	}
}
