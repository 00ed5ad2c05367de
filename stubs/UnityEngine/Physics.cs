// Stand-in for the Unity engine (UnityEngine): colliders, Rigidbody2D (stored, not simulated), Physics/Physics2D queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public sealed class Rigidbody2D : Component
	{
		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool isKinematic { get; set; }
		public Vector2 velocity { get; set; }
		public Vector2 force;   // total of every AddForce, for hosts and tests
		/// <summary>
		/// The mode is ignored and velocity never changes, while Unity applies Impulse to velocity
		/// at once and Force over the physics step.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => this.force += force;
	}

	public sealed class PhysicsMaterial2D : Object { }

	public class Collision2D
	{
		internal Collision2D(Collider2D other) { collider = other; }
		public Collider2D collider { get; }
		public GameObject gameObject => collider.gameObject;
	}

	public class Collider2D : Behaviour
	{
		internal Vector2 c, h;
		internal float r = -1;
		public bool isTrigger { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

		// World-space shape from the transform's position and lossyScale (rotation ignored).
		internal void Cache()
		{
			var s = transform.lossyScale;
			c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
			if (this is CircleCollider2D cc) { r = cc.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); h = new Vector2(r, r); }
			else if (this is BoxCollider2D bc) h = new Vector2(Math.Abs(bc.size.x * s.x) / 2, Math.Abs(bc.size.y * s.y) / 2);
		}
		Vector2 Closest(Vector2 p) => r >= 0 ? c + (p - c).normalized * Math.Min((p - c).magnitude, r)
			: new Vector2(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y));
		internal float Dist(Vector2 p) => (p - Closest(p)).magnitude;
		internal bool Overlaps(Collider2D o) =>
			r < 0 && o.r < 0 ? Math.Abs(c.x - o.c.x) < h.x + o.h.x && Math.Abs(c.y - o.c.y) < h.y + o.h.y
			: r >= 0 ? o.Dist(c) < r : Dist(o.c) < o.r;

		// Distance along d (unit) at which a circle of radius rad starting at o first touches this shape.
		internal bool Cast(Vector2 o, Vector2 d, float rad, out float t)
		{
			t = 0;
			if (Dist(o) <= rad) return true;
			if (r >= 0) return CastCircle(o, d, c, r + rad, out t);
			float t0 = 0, t1 = float.MaxValue;
			for (int i = 0; i < 2; i++)
			{
				float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, lo = (i == 0 ? c.x - h.x : c.y - h.y) - rad, hi = lo + 2 * (i == 0 ? h.x : h.y) + 2 * rad;
				if (Math.Abs(di) < 1e-9) { if (oi < lo || oi > hi) return false; continue; }
				float a = (lo - oi) / di, b = (hi - oi) / di;
				t0 = Math.Max(t0, Math.Min(a, b));
				t1 = Math.Min(t1, Math.Max(a, b));
			}
			if (t0 > t1) return false;
			var p = o + d * t0;
			if (Math.Abs(p.x - c.x) > h.x && Math.Abs(p.y - c.y) > h.y)
				return CastCircle(o, d, new Vector2(c.x + Math.Sign(p.x - c.x) * h.x, c.y + Math.Sign(p.y - c.y) * h.y), rad, out t);
			t = t0;
			return true;
		}
		static bool CastCircle(Vector2 o, Vector2 d, Vector2 center, float rad, out float t)
		{
			var m = o - center;
			float b = Vector2.Dot(m, d), cc = Vector2.Dot(m, m) - rad * rad, disc = b * b - cc;
			t = cc <= 0 ? 0 : -b - (float)Math.Sqrt(Math.Max(disc, 0));
			return cc <= 0 || (disc >= 0 && b <= 0);
		}
		internal Vector2 SurfacePoint(Vector2 p) => r >= 0 ? c + (p - c).normalized * r : Closest(p);
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 centroid { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Physics2D
	{
		public const int DefaultRaycastLayers = -5;

		static IEnumerable<Collider2D> Live(int layerMask) =>
			Engine.comps.OfType<Collider2D>().Where(c => c.on && (layerMask & (1 << c.go.layer)) != 0).ToList();

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			var l = Live(layerMask).ToList();
			l.ForEach(c => c.Cache());
			return l.Where(c => c.Dist(point) <= radius).ToArray();
		}

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var d = direction.normalized;
			var hits = new List<RaycastHit2D>();
			foreach (var c in Live(layerMask))
			{
				c.Cache();
				if (!c.Cast(origin, d, radius, out float t) || t > distance) continue;
				var centroid = origin + d * t;
				hits.Add(new RaycastHit2D { collider = c, centroid = centroid, point = c.SurfacePoint(centroid), distance = t });
			}
			return hits.OrderBy(x => x.distance).ToArray();
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Physics
	{
		// Axis-aligned boxes in world space (center and size scaled by lossyScale).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			// Unlike Unity, no layer is checked, so boxes on the Ignore Raycast layer are hit too.
			// A ray starting inside a box hits it at distance 0, where Unity skips that collider.
			foreach (var b in Engine.comps.OfType<BoxCollider>().Where(b => b.enabled && b.go.Active).ToList())
			{
				var s = b.transform.lossyScale;
				Vector3 c = b.transform.position + Vector3.Scale(b.center, s), h = Vector3.Scale(b.size, s) / 2;
				float t0 = 0, t1 = maxDistance;
				for (int i = 0; i < 3 && t0 <= t1; i++)
				{
					float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z, d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
					float lo = (i == 0 ? c.x : i == 1 ? c.y : c.z) - Math.Abs(i == 0 ? h.x : i == 1 ? h.y : h.z), hi = 2 * (i == 0 ? c.x : i == 1 ? c.y : c.z) - lo;
					if (Math.Abs(d) < 1e-9) { if (o < lo || o > hi) t0 = float.MaxValue; continue; }
					t0 = Math.Max(t0, Math.Min((lo - o) / d, (hi - o) / d));
					t1 = Math.Min(t1, Math.Max((lo - o) / d, (hi - o) / d));
				}
				if (t0 <= t1 && t0 < hitInfo.distance) hitInfo = new RaycastHit { collider = b, distance = t0, point = ray.GetPoint(t0) };
			}
			if (hitInfo.collider != null) return true;
			hitInfo = default;
			return false;
		}
	}
}
