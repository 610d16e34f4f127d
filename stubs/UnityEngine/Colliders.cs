// Plain stand-in for the Unity engine: colliders, rigidbodies and the character controller. Every
// collider is its world axis-aligned box; nothing rotates under physics.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return WorldBox(); } }

		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }

		internal virtual Bounds WorldBox() { return Physics.Box(transform, LocalBox); }

		internal bool Live { get { return enabled && !destroyed && go.activeInHierarchy && !Host.IsPrefab(go); } }

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentRef)
				{
					Rigidbody rb = t.go.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}

	public class CapsuleCollider : Collider
	{
		// The engine's default capsule: radius 0.5, height 2, along y.
		internal override Bounds LocalBox { get { return new Bounds(Vector3.zero, new Vector3(1, 2, 1)); } }
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	/// <summary>Moves only through Move: blocked by solid colliders, it steps up to stepOffset; with
	/// no collider beneath it, the plane y = 0 is the ground.</summary>
	public class CharacterController : Collider
	{
		public float height { get; set; } = 2;
		public float radius { get; } = 0.5f;
		public float stepOffset { get; } = 0.3f;
		public Vector3 velocity { get; private set; }
		public bool isGrounded { get; private set; }

		internal override Bounds WorldBox()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
			return new Bounds(transform.position, new Vector3(2 * r, Math.Max(height * Math.Abs(s.y), 2 * r), 2 * r));
		}

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			CollisionFlags flags = CollisionFlags.None;
			var solids = Physics.SolidsAround(this);
			foreach (int axis in new[] { 1, 0, 2 })
			{
				float m = motion[axis];
				if (m == 0) continue;
				Bounds before = WorldBox();
				Vector3 p = transform.position;
				p[axis] += m;
				transform.position = p;
				Bounds after = WorldBox();
				Bounds? hit = null;
				foreach (Bounds b in solids)
					if (Physics.Overlap(after, b) && !Physics.Overlap(before, b)) { hit = b; break; }
				if (hit == null)
				{
					if (axis == 1 && m < 0 && after.min.y < 0 && before.min.y >= -1e-4f && !Physics.AnyBelow(solids, after))
					{
						p.y -= after.min.y;
						flags |= CollisionFlags.Below;
						transform.position = p;
					}
					continue;
				}
				Bounds hb = hit.Value;
				if (axis == 1)
				{
					if (m < 0) { p.y += hb.max.y - after.min.y; flags |= CollisionFlags.Below; }
					else { p.y -= after.max.y - hb.min.y; flags |= CollisionFlags.Above; }
				}
				else
				{
					float rise = hb.max.y - after.min.y;
					Bounds raised = new Bounds(after.center + Vector3.up * (rise + 1e-3f), after.size);
					bool free = true;
					foreach (Bounds b in solids) if (Physics.Overlap(raised, b)) free = false;
					if (rise > 0 && rise <= stepOffset && free) p.y += rise + 1e-3f;
					else { p[axis] -= m; flags |= CollisionFlags.Sides; }
				}
				transform.position = p;
			}
			velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			return flags;
		}
	}

	public class Collider2D : Behaviour { }

	/// <summary>Fits its sprite as the engine does, or is 1 x 1 when there is no sprite; scaled by the
	/// transform, with no depth.</summary>
	public class BoxCollider2D : Collider2D
	{
		/// <summary>Size in local units; zero (the default) fits the sprite.</summary>
		public Vector2 size { get; set; }

		internal Bounds WorldBox()
		{
			Vector2 s = size;
			Vector3 c = Vector3.zero;
			if (s == Vector2.zero)
			{
				SpriteRenderer sr = GetComponent<SpriteRenderer>();
				if (sr != null && sr.sprite) { s = sr.sprite.bounds.size; c = sr.sprite.bounds.center; }
				else s = new Vector2(1, 1);
			}
			return Physics.Box(transform, new Bounds(new Vector3(c.x, c.y, 0), new Vector3(s.x, s.y, 0)));
		}
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	/// <summary>Moved by the fixed step when not kinematic: gravity, forces, velocity; pushed out of
	/// solid colliders that have no rigidbody.</summary>
	public class Rigidbody : Component
	{
		Vector3 force;

		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		public Vector3 position { get { return transform.position; } }

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }

		// Every body has a mass of 1: a force is an acceleration, an impulse a change of velocity.
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force += f;
			else velocity += f;
		}

		public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode) { AddForce(f, mode); }

		public void MovePosition(Vector3 p) { transform.position = p; }

		/// <summary>One fixed step; true when the body moved.</summary>
		internal bool Integrate(float dt)
		{
			Vector3 f = force;
			force = Vector3.zero;
			if (isKinematic) return false;
			if (constraints == RigidbodyConstraints.FreezeAll) { velocity = Vector3.zero; return false; }
			velocity += ((useGravity ? Physics.gravity : Vector3.zero) + f) * dt;
			transform.position += velocity * dt;
			return true;
		}
	}
}
