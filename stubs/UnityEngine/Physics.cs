// Stands in for Unity's physics: collider bounds, ray casts, trigger and collision messages, and the character controller.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 min, max;
		public Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
		public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
		public bool Intersects(Bounds b) { return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The box the collider fills in the world: its local box through the transform, as an axis-aligned box.</summary>
		public Bounds bounds
		{
			get
			{
				LocalBox(out Vector3 center, out Vector3 size);
				Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + Vector3.Scale(size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					Vector3 p = transform.TransformPoint(corner);
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
				return new Bounds(min, max);
			}
		}

		internal virtual void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.one;
		}

		internal bool Live { get { return enabled && !isDestroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		/// <summary>
		/// Collisions and ray casts see a capsule as this enclosing box, not as Unity's rounded
		/// shape.
		/// </summary>
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); }
	}

	public class CharacterController : CapsuleCollider
	{
		public bool isGrounded { get; private set; }

		/// <summary>Moves the transform; a move down stops on top of the first solid collider below.</summary>
		public void Move(Vector3 motion)
		{
			if (!Live)
				return;
			isGrounded = false;
			transform.position += new Vector3(motion.x, 0, motion.z);
			if (motion.y > 0)
				transform.position += new Vector3(0, motion.y, 0);
			else
			{
				Bounds b = bounds;
				float floor = float.MinValue;
				foreach (Collider c in Physics.Solids(this))
				{
					Bounds o = c.bounds;
					if (b.min.x < o.max.x && b.max.x > o.min.x && b.min.z < o.max.z && b.max.z > o.min.z && o.max.y <= b.min.y + 0.3f)
						floor = Math.Max(floor, o.max.y);
				}
				float drop = Math.Min(-motion.y, b.min.y - floor);
				transform.position -= new Vector3(0, Math.Max(drop, 0), 0);
				isGrounded = floor > float.MinValue && bounds.min.y - floor <= 0.01f;
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
		static readonly HashSet<(Collider, Collider)> contactPairs = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> All() { return Object.FindObjectsOfType<Collider>().Where(c => c.enabled); }

		internal static IEnumerable<Collider> Solids(Collider except)
		{
			return All().Where(c => !c.isTrigger && c != except && c.transform.root != except.transform.root);
		}

		/// <summary>
		/// Hits are found against world bounding boxes, so a ray can hit the empty corners of a
		/// rotated or capsule collider, which Unity's shape tests miss. There is no layer mask
		/// here.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = float.MaxValue;
			foreach (Collider c in All())
			{
				Bounds b = c.bounds;
				if (b.Contains(origin) || !Enter(b, origin, dir, out float distance) || distance > maxDistance || distance >= best)
					continue;
				best = distance;
				hitInfo = new RaycastHit { collider = c, distance = distance, point = origin + dir * distance };
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
		}

		static bool Enter(Bounds b, Vector3 o, Vector3 d, out float distance)
		{
			float near = 0, far = float.MaxValue;
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-8f)
				{
					if (origin[i] < min[i] || origin[i] > max[i])
					{
						distance = 0;
						return false;
					}
					continue;
				}
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}

		/// <summary>One fixed step: trigger messages for character controllers, collision messages for moving bodies.</summary>
		internal static void Step()
		{
			Collider[] all = All().ToArray();
			Collider[] characters = all.Where(c => c is CharacterController).ToArray();
			// Unity sends collision messages only when one side has a non-kinematic Rigidbody;
			// here character controllers and objects with a NavMeshAgent get them without one.
			Collider[] bodies = all.Where(c => c is CharacterController || c.GetComponent<AI.NavMeshAgent>() != null).ToArray();

			var triggers = new HashSet<(Collider, Collider)>();
			foreach (Collider mover in characters)
				foreach (Collider t in all.Where(t => t.isTrigger && t != mover && t.bounds.Intersects(mover.bounds)))
					triggers.Add((mover, t));
			// No OnTriggerStay is sent, unlike Unity, which sends it each physics step while
			// colliders overlap.
			Pairs(triggerPairs, triggers, "OnTriggerEnter", null, "OnTriggerExit", (a, b) => b);

			var contacts = new HashSet<(Collider, Collider)>();
			foreach (Collider mover in bodies)
				foreach (Collider s in all.Where(s => !s.isTrigger && s != mover && s.transform.root != mover.transform.root && s.bounds.Intersects(mover.bounds)))
					if (!contacts.Contains((s, mover)))
						contacts.Add((mover, s));
			Pairs(contactPairs, contacts, "OnCollisionEnter", "OnCollisionStay", "OnCollisionExit", (a, b) => new Collision { collider = b });
		}

		static void Pairs(HashSet<(Collider, Collider)> known, HashSet<(Collider, Collider)> now, string enter, string stay, string exit, Func<Collider, Collider, object> argument)
		{
			foreach (var pair in now)
				if (known.Contains(pair) ? stay != null : true)
					Both(pair, known.Contains(pair) ? stay : enter, argument);
			foreach (var pair in known.Where(p => !now.Contains(p)).ToArray())
				if (pair.Item1.Live && pair.Item2.Live)
					Both(pair, exit, argument);
			known.Clear();
			known.UnionWith(now);
		}

		static void Both((Collider, Collider) pair, string message, Func<Collider, Collider, object> argument)
		{
			Engine.SendToObject(pair.Item1.gameObject, message, argument(pair.Item1, pair.Item2));
			Engine.SendToObject(pair.Item2.gameObject, message, argument(pair.Item2, pair.Item1));
		}

		internal static void Reset()
		{
			triggerPairs.Clear();
			contactPairs.Clear();
		}
	}
}
