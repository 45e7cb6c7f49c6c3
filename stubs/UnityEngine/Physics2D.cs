// Stand-in for the Unity engine's 2D physics as the scripts query it: Collider2D/BoxCollider2D
// (axis-aligned boxes) and Physics2D.OverlapPoint/OverlapPointAll/Raycast, whose hit is the enabled
// collider on an active object containing the point, lowest z first.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		internal virtual Bounds WorldBox { get { return new Bounds(transform.position, Vector3.zero); } }
		internal bool Contains(Vector2 p)
		{
			var b = WorldBox;
			return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Bounds WorldBox
		{
			get
			{
				var s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
		internal override void CopyFrom(Component src) { base.CopyFrom(src); size = ((BoxCollider2D)src).size; }
	}

	public struct RaycastHit2D
	{
		internal Collider2D m_Collider;
		public Collider2D collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
	}

	public static class Physics2D
	{
		// Enabled colliders on active objects, lowest z first (creation order on ties).
		static List<Collider2D> Colliders()
		{
			var l = new List<Collider2D>();
			foreach (var go in Host.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.m_Components)
				{
					var col = c as Collider2D;
					if (col != null && !col.m_Destroyed && col.enabled) l.Add(col);
				}
			}
			return l.OrderBy(c => c.transform.position.z).ToList();
		}

		public static Collider2D OverlapPoint(Vector2 point)
		{
			foreach (var c in Colliders()) if (c.Contains(point)) return c;
			return null;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return Colliders().Where(c => c.Contains(point)).ToArray();
		}

		// A collider containing the origin is hit at once (lowest z first); otherwise the nearest
		// box the ray enters within the distance.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			var dir = direction.normalized;
			Collider2D best = null;
			float bestT = float.PositiveInfinity;
			foreach (var c in Colliders())
			{
				var b = c.WorldBox;
				float tmin = 0, tmax = distance;
				bool miss = false;
				for (int i = 0; i < 2 && !miss; i++)
				{
					float o = i == 0 ? origin.x : origin.y, d = i == 0 ? dir.x : dir.y;
					float lo = i == 0 ? b.min.x : b.min.y, hi = i == 0 ? b.max.x : b.max.y;
					if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
					tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
					if (tmin > tmax) miss = true;
				}
				if (!miss && tmin < bestT) { best = c; bestT = tmin; }
			}
			return new RaycastHit2D { m_Collider = best };
		}
	}
}
