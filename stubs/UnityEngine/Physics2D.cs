// Stand-in for the Unity engine's 2D physics as the scripts query it: Collider2D/BoxCollider2D
// (axis-aligned boxes), Rigidbody2D (inert), and Physics2D.OverlapPoint/Raycast, whose hit is the
// enabled collider on an active object containing the point, lowest z first.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }
		public bool OverlapPoint(Vector2 point)
		{
			var b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
		internal override void CopyFrom(Component src, Func<object, object> remap)
		{
			base.CopyFrom(src, remap);
			var c = (Collider2D)src; isTrigger = c.isTrigger; offset = c.offset;
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 center { get { return offset; } set { offset = value; } }
		public override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
		internal override void CopyFrom(Component src, Func<object, object> remap) { base.CopyFrom(src, remap); size = ((BoxCollider2D)src).size; }
	}

	public sealed class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1f;
		public Vector2 velocity;
		internal override void CopyFrom(Component src, Func<object, object> remap)
		{
			var r = (Rigidbody2D)src; isKinematic = r.isKinematic; gravityScale = r.gravityScale; velocity = r.velocity;
		}
	}

	public struct RaycastHit2D
	{
		internal Collider2D m_Collider;
		public Collider2D collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }
		public float fraction { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
	}

	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static bool queriesStartInColliders { get; set; } = true;
		public static bool queriesHitTriggers { get; set; } = true;

		// Enabled colliders on active objects in the mask, lowest z first (creation order on ties).
		static List<Collider2D> Colliders(int layerMask)
		{
			var l = new List<Collider2D>();
			foreach (var go in Host.AllObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (var c in go.m_Components)
				{
					var col = c as Collider2D;
					if (col != null && !col.m_Destroyed && col.enabled && (queriesHitTriggers || !col.isTrigger)) l.Add(col);
				}
			}
			return l.OrderBy(c => c.transform.position.z).ToList();
		}

		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			foreach (var c in Colliders(layerMask)) if (c.OverlapPoint(point)) return c;
			return null;
		}
		public static Collider2D OverlapPoint(Vector2 point, int layerMask, float minDepth, float maxDepth)
		{
			foreach (var c in Colliders(layerMask))
			{
				float z = c.transform.position.z;
				if (z >= minDepth && z <= maxDepth && c.OverlapPoint(point)) return c;
			}
			return null;
		}
		public static Collider2D[] OverlapPointAll(Vector2 point) { return OverlapPointAll(point, DefaultRaycastLayers); }
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
		{
			return Colliders(layerMask).FindAll(c => c.OverlapPoint(point)).ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var all = RaycastAll(origin, direction, distance, layerMask);
			return all.Length > 0 ? all[0] : new RaycastHit2D();
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			foreach (var h in RaycastAll(origin, direction, distance, layerMask))
			{
				float z = h.transform.position.z;
				if (z >= minDepth && z <= maxDepth) return h;
			}
			return new RaycastHit2D();
		}
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }
		// Colliders containing the origin come first (distance 0, lowest z first), then the others
		// the ray enters, nearest first.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var dir = direction.normalized;
			var hits = new List<RaycastHit2D>();
			foreach (var c in Colliders(layerMask))
			{
				var b = c.bounds;
				float tmin = 0, tmax = distance;
				bool miss = false;
				for (int i = 0; i < 2 && !miss; i++)
				{
					float o = origin[i], d = dir[i], lo = b.min[i], hi = b.max[i];
					if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
					tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
					if (tmin > tmax) miss = true;
				}
				if (miss) continue;
				if (tmin == 0 && !queriesStartInColliders) continue;
				hits.Add(new RaycastHit2D { m_Collider = c, point = origin + dir * tmin, normal = -dir, distance = tmin, fraction = float.IsInfinity(distance) ? 0 : tmin / distance });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}
}
