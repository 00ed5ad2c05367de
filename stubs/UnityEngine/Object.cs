// Stand-in for the Unity engine (UnityEngine): Object (fake null, Destroy, Instantiate, Find), Component, Behaviour,
// ScriptableObject, attributes and exceptions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal string _name;
		internal bool destroyed, dying;

		public string name
		{
			get { Check(); return this is Component c ? c.go?._name : _name; }
			set { if (this is Component c) c.go._name = value; else _name = value; }
		}

		internal void Check()
		{
			if (destroyed)
				throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		public int GetInstanceID() => id;

		static bool Alive(Object o) => (object)o != null && !o.destroyed;
		public static bool operator ==(Object x, Object y) => !Alive(x) || !Alive(y) ? !Alive(x) && !Alive(y) : ReferenceEquals(x, y);
		public static bool operator !=(Object x, Object y) => !(x == y);
		public static implicit operator bool(Object exists) => Alive(exists);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
		public override int GetHashCode() => id;
		public override string ToString() => destroyed ? "null" : (this is Component c ? c.go?._name : _name) + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj)
		{
			if (Alive(obj) && !obj.dying) { obj.dying = true; Engine.destroyQueue.Add(obj); }
		}
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.go;
			// For a child, this marks its root as kept, while Unity warns that DontDestroyOnLoad
			// works only on root GameObjects and does nothing.
			if (g != null) g.tr.root.go.keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
		internal Object CloneSelf()
		{
			var c = (Object)MemberwiseClone();
			c.id = ++lastId;
			c.dying = false;
			c._name = _name + "(Clone)";
			return c;
		}

		public static Object FindObjectOfType(Type type) => Engine.FindAll(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type) => Engine.FindAll(type).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).Cast<T>().ToArray();
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		public GameObject gameObject => go;
		public Transform transform => go?.tr;
		public string tag { get => go.tag; set => go.tag = value; }
		public AudioSource audio => GetComponent<AudioSource>();
		public bool CompareTag(string tag) => go.CompareTag(tag);
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true, on;
		public bool enabled
		{
			get => _enabled;
			set { if (_enabled != value) { _enabled = value; Engine.EnabledChanged(this); } }
		}
		public bool isActiveAndEnabled => on;
		internal virtual void Enabled() { }
	}

	public class ScriptableObject : Object { }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Field, Inherited = true)] public abstract class PropertyAttribute : Attribute { }

	public class UnityException : Exception { public UnityException(string message) : base(message) { } }
	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }
}
