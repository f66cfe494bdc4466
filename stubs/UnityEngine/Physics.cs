// Stand-in for the engine's physics (UnityEngine): axis-aligned box colliders, the character
// controller on a ground at y = 0, rigidbodies under gravity, raycasts and overlaps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal bool Active { get { return enabled && !destroyed && gameObject.InScene; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2;
		public bool isGrounded;
		HashSet<Collider> touching = new HashSet<Collider>();

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + Vector3.up * (height * 0.5f * s.y), new Vector3(2 * radius * s.x, height * s.y, 2 * radius * s.z));
			}
		}

		/// <summary>
		/// Move stops only at the ground plane y = 0 and passes through every other collider,
		/// unlike Unity, where colliders block the controller and also set the side and above
		/// flags.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			isGrounded = p.y <= 0;
			if (isGrounded) p.y = 0;
			transform.position = p;
			// Entering a trigger tells the trigger's object, once per entry.
			var now = new HashSet<Collider>();
			foreach (Collider c in Physics.Colliders())
				if (c.isTrigger && c != this && c.bounds.Intersects(bounds)) now.Add(c);
			foreach (Collider c in now)
				if (!touching.Contains(c)) c.gameObject.SendMessage("OnTriggerEnter", this, SendMessageOptions.DontRequireReceiver);
			touching = now;
			return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
		}

		public bool SimpleMove(Vector3 speed)
		{
			Move((new Vector3(speed.x, 0, speed.z) + Physics.gravity) * Time.deltaTime);
			return isGrounded;
		}

		internal override void OnCloned() { touching = new HashSet<Collider>(); }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		internal bool stopped;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly List<KeyValuePair<Collider, Collider>> ignored = new List<KeyValuePair<Collider, Collider>>();

		internal static List<Collider> Colliders()
		{
			var result = new List<Collider>();
			foreach (GameObject go in GameObject.all)
				if (go.InScene)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).Active) result.Add((Collider)c);
			return result;
		}

		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add(new KeyValuePair<Collider, Collider>(a, b)); }

		internal static bool Ignored(Collider a, Collider b)
		{
			return ignored.Exists(p => (p.Key == a && p.Value == b) || (p.Key == b && p.Value == a));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		// The nearest hit on the mask's layers; triggers and a collider that holds the origin are
		// not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			// Every collider is hit as its axis-aligned bounds box, unlike Unity, which tests each
			// collider's own shape.
			Vector3 d = direction.normalized;
			bool hit = false;
			foreach (Collider c in Colliders())
			{
				if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				float tmin = 0, tmax = distance;
				int axis = -1;
				float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
				float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(dir[i]) < 1e-9f) { miss = o[i] < lo[i] || o[i] > hi[i]; continue; }
					float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					tmax = Math.Min(tmax, t2);
					miss = tmin > tmax;
				}
				if (miss || axis < 0 || (hit && tmin >= hitInfo.distance)) continue;
				float[] n = new float[3];
				n[axis] = dir[axis] > 0 ? -1 : 1;
				hitInfo = new RaycastHit { point = origin + d * tmin, normal = new Vector3(n[0], n[1], n[2]), distance = tmin, collider = c };
				hit = true;
			}
			return hit;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders().FindAll(c =>
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) return false;
				Bounds b = c.bounds;
				Vector3 p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				return (p - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		// One step of every rigidbody: gravity, then motion; touching a collider it does not
		// ignore tells its object and stops it.
		internal static void Step()
		{
			ignored.RemoveAll(p => !p.Key || !p.Value);
			List<Collider> colliders = Colliders();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				Rigidbody rb = go.InScene ? go.GetComponent<Rigidbody>() : null;
				if (!rb || rb.stopped) continue;
				rb.velocity += gravity * Time.deltaTime;
				go.transform.position += rb.velocity * Time.deltaTime;
				Collider own = go.collider;
				if (!own) continue;
				Collider other = colliders.Find(c => c != own && !c.isTrigger && !Ignored(own, c) && c.bounds.Intersects(own.bounds));
				if (!other) continue;
				// A body stops for good at its first contact, with no bounce or push, unlike
				// Unity, which keeps simulating it after a collision.
				rb.velocity = Vector3.zero;
				rb.stopped = true;
				go.SendMessage("OnCollisionEnter", new Collision { collider = other }, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
