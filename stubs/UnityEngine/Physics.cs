// Plain stand-in for the Unity engine: Physics. Rays test colliders' world boxes; the fixed step
// moves rigidbodies and sends trigger and collision messages for boxes that overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	/// <summary>
	/// Unity's Collision also offers members such as gameObject, rigidbody and relativeVelocity;
	/// this stub carries only the collider and contacts.
	/// </summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public static class Physics
	{
		const int IgnoreRaycastMask = 1 << 2;
		static readonly Dictionary<(int, int), (Collider, Collider)> triggers = new Dictionary<(int, int), (Collider, Collider)>();
		static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

		/// <summary>
		/// Read-only and fixed here; Unity's Physics.gravity starts at this value but can also be
		/// set.
		/// </summary>
		public static Vector3 gravity { get { return new Vector3(0, -9.81f, 0); } }

		internal static void Reset()
		{
			triggers.Clear();
			touching.Clear();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return Cast(origin, direction, maxDistance, layerMask).Count > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, ~IgnoreRaycastMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			// Nearest first here, since Cast sorts its hits; Unity gives no promise about the
			// order of RaycastAll results.
			return Cast(origin, direction, maxDistance, layerMask).ToArray();
		}

		/// <summary>Hits nearest first; a ray that starts inside a box does not hit it.</summary>
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			foreach (Collider c in Host.Live<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (RayBox(origin, d, c.WorldBox(), out float t, out Vector3 n) && t <= maxDistance)
					hits.Add(new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		internal static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 normal)
		{
			t = 0;
			normal = Vector3.zero;
			Vector3 min = b.min, max = b.max;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i], s = -1;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0) return false;
			t = tmin;
			normal[axis] = sign;
			return true;
		}

		/// <summary>The world axis-aligned box around a local box.</summary>
		internal static Bounds Box(Transform t, Bounds local)
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 e = local.extents;
				Vector3 corner = local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
				Vector3 w = t.TransformPoint(corner);
				min = Vector3.Min(min, w);
				max = Vector3.Max(max, w);
			}
			return Bounds.FromMinMax(min, max);
		}

		/// <summary>Overlap with some depth on every axis (touching faces do not count).</summary>
		internal static bool Overlap(Bounds a, Bounds b)
		{
			const float e = 1e-4f;
			Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
			return a0.x < b1.x - e && a1.x > b0.x + e && a0.y < b1.y - e && a1.y > b0.y + e && a0.z < b1.z - e && a1.z > b0.z + e;
		}

		static bool Under(Transform t, Transform root)
		{
			for (; t != null; t = t.parentRef) if (t == root) return true;
			return false;
		}

		/// <summary>The enabled solid colliders outside a collider's own hierarchy.</summary>
		internal static List<Bounds> SolidsAround(Collider self)
		{
			var list = new List<Bounds>();
			foreach (Collider c in Host.Live<Collider>())
				if (c.enabled && !c.isTrigger && !Under(c.transform, self.transform)) list.Add(c.WorldBox());
			return list;
		}

		internal static bool AnyBelow(List<Bounds> solids, Bounds box)
		{
			foreach (Bounds b in solids)
			{
				if (b.max.y <= box.min.y + 1e-3f && b.min.x < box.max.x && b.max.x > box.min.x && b.min.z < box.max.z && b.max.z > box.min.z)
					return true;
			}
			return false;
		}

		/// <summary>Pushes a body's colliders out of the solid colliders that have no rigidbody (their roots
		/// and boxes), along the shallowest axis, and stops its velocity into them; not out of those under
		/// its own root.</summary>
		static void PushOut(Rigidbody body, List<(Transform root, Bounds box)> statics)
		{
			Transform root = body.transform.root;
			foreach (Collider own in body.GetComponentsInChildren<Collider>())
			{
				if (own.isTrigger || !own.enabled || own.attachedRigidbody != body) continue;
				Bounds a = own.WorldBox();
				foreach ((Transform sroot, Bounds b) in statics)
				{
					if (sroot == root || !Overlap(a, b)) continue;
					Vector3 push = Separation(a, b);
					body.transform.position += push;
					Vector3 v = body.velocity;
					for (int i = 0; i < 3; i++) if (push[i] != 0 && v[i] * push[i] < 0) v[i] = 0;
					body.velocity = v;
					a = own.WorldBox();
				}
			}
		}

		/// <summary>The shortest move that takes box a out of box b.</summary>
		static Vector3 Separation(Bounds a, Bounds b)
		{
			Vector3 best = Vector3.zero;
			float bestDepth = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
				float depth = Math.Min(up, down);
				if (depth < bestDepth)
				{
					bestDepth = depth;
					best = Vector3.zero;
					best[i] = up < down ? up : -down;
				}
			}
			return best;
		}

		internal static void Step(float dt)
		{
			var cols = Host.Live<Collider>().FindAll(c => c.enabled);
			var bodies = new Rigidbody[cols.Count];
			var statics = new List<(Transform, Bounds)>();
			for (int i = 0; i < cols.Count; i++)
			{
				bodies[i] = cols[i].attachedRigidbody;
				if (bodies[i] == null && !cols[i].isTrigger) statics.Add((cols[i].transform.root, cols[i].WorldBox()));
			}
			foreach (Rigidbody rb in Host.Live<Rigidbody>())
				if (rb.Integrate(dt)) PushOut(rb, statics);
			Contacts(cols, bodies);
		}

		static void Contacts(List<Collider> cols, Rigidbody[] bodies)
		{
			var boxes = new Bounds[cols.Count];
			var active = new bool[cols.Count];
			for (int i = 0; i < cols.Count; i++)
			{
				boxes[i] = cols[i].WorldBox();
				active[i] = cols[i].isTrigger || (bodies[i] != null && !bodies[i].isKinematic);
			}
			var nowTriggers = new Dictionary<(int, int), (Collider, Collider)>();
			var nowTouching = new HashSet<(int, int)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					if (!active[i] && !active[j]) continue;
					Collider a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject) continue;
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra != null && ra == rb) continue;
					var key = (a.id, b.id);
					if (a.isTrigger || b.isTrigger)
					{
						// The engine needs a body on one side: a rigidbody or a character controller.
						if (ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController)) continue;
						if (!Overlap(boxes[i], boxes[j])) continue;
						nowTriggers[key] = (a, b);
						string message = triggers.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter";
						SendPair(a, b, message, b);
						SendPair(b, a, message, a);
					}
					else
					{
						if (!((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))) continue;
						if (a.transform.root == b.transform.root) continue;
						Bounds ga = Grow(boxes[i]), gb = Grow(boxes[j]);
						if (!Overlap(ga, gb)) continue;
						nowTouching.Add(key);
						// Only OnCollisionEnter is ever sent here; Unity also sends
						// OnCollisionStay while contact lasts and OnCollisionExit when it ends.
						if (touching.Contains(key)) continue;
						SendPair(a, b, "OnCollisionEnter", Hit(ga, gb, b));
						SendPair(b, a, "OnCollisionEnter", Hit(gb, ga, a));
					}
				}
			foreach (KeyValuePair<(int, int), (Collider, Collider)> old in triggers)
			{
				(Collider a, Collider b) = old.Value;
				if (!nowTriggers.ContainsKey(old.Key) && a.Live && b.Live)
				{
					SendPair(a, b, "OnTriggerExit", b);
					SendPair(b, a, "OnTriggerExit", a);
				}
			}
			triggers.Clear();
			foreach (var t in nowTriggers) triggers[t.Key] = t.Value;
			touching.Clear();
			touching.UnionWith(nowTouching);
		}

		static Bounds Grow(Bounds b) { return new Bounds(b.center, b.size + Vector3.one * 4e-3f); }

		// The collision as seen by the owner of box a: the contact at the middle of the overlap, its
		// normal pointing out of the other collider.
		static Collision Hit(Bounds a, Bounds b, Collider other)
		{
			Vector3 lo = Vector3.Max(a.min, b.min), hi = Vector3.Min(a.max, b.max);
			Vector3 sep = Separation(a, b);
			return new Collision { collider = other, contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = sep.normalized } } };
		}

		// To the collider's object and, when it differs, its rigidbody's object.
		static void SendPair(Collider self, Collider other, string message, object arg)
		{
			Host.SendToObject(self.gameObject, message, arg);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) Host.SendToObject(body.gameObject, message, arg);
		}
	}
}
