// Stand-in for Unity's physics: rigidbodies, colliders and the queries the battle makes, against collider bounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum RigidbodyConstraints { None = 0, FreezePositionY = 4, FreezeRotation = 112, FreezeAll = 126 }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f, sleepThreshold = 0.005f;
		public bool useGravity = true, isKinematic, freezeRotation, detectCollisions = true;
		public RigidbodyConstraints constraints;
		public CollisionDetectionMode collisionDetectionMode;
		internal bool sleeping;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
			sleeping = false;
		}
		public void AddTorque(Vector3 torque) { }
		public void AddTorque(Vector3 torque, ForceMode mode) { }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public bool IsSleeping() { return sleeping || isKinematic; }
		public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public Material material;
	}
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
	public class CapsuleCollider : Collider { public Vector3 center; public float radius = 0.5f, height = 2; }
	public class MeshCollider : Collider { public bool convex; }

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static IEnumerable<Collider> Candidates(int layerMask)
		{
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
		}

		static float DistanceToBounds(Bounds b, Vector3 p)
		{
			Vector3 min = b.min, max = b.max;
			float dx = System.Math.Max(System.Math.Max(min.x - p.x, 0), p.x - max.x);
			float dy = System.Math.Max(System.Math.Max(min.y - p.y, 0), p.y - max.y);
			float dz = System.Math.Max(System.Math.Max(min.z - p.z, 0), p.z - max.z);
			return Mathf.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, DefaultRaycastLayers); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var result = new List<Collider>();
			foreach (Collider c in Candidates(layerMask)) if (DistanceToBounds(c.bounds, position) <= radius) result.Add(c);
			return result.ToArray();
		}

		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
		{
			var result = new List<Collider>();
			foreach (Collider c in Candidates(layerMask))
			{
				Vector3 local = Quaternion.Inverse(orientation) * (c.bounds.center - center);
				Vector3 e = c.bounds.extents;
				if (System.Math.Abs(local.x) <= halfExtents.x + e.x && System.Math.Abs(local.y) <= halfExtents.y + e.y && System.Math.Abs(local.z) <= halfExtents.z + e.z) result.Add(c);
			}
			return result.ToArray();
		}

		/// <summary>The colliders that a sphere swept along the ray touches, sampled along its way.</summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			return Sweep(origin, direction, maxDistance, layerMask, (c, p) => DistanceToBounds(c.bounds, p) <= radius);
		}

		public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask)
		{
			return Sweep(center, direction, maxDistance, layerMask, (c, p) =>
			{
				Vector3 d = c.bounds.center - p, e = c.bounds.extents;
				return System.Math.Abs(d.x) <= halfExtents.x + e.x && System.Math.Abs(d.y) <= halfExtents.y + e.y && System.Math.Abs(d.z) <= halfExtents.z + e.z;
			});
		}

		static RaycastHit[] Sweep(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, System.Func<Collider, Vector3, bool> touches)
		{
			var result = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			int steps = System.Math.Max(1, (int)(System.Math.Min(maxDistance, 1000f) / 0.25f));
			foreach (Collider c in Candidates(layerMask))
				for (int i = 0; i <= steps; i++)
				{
					float d = maxDistance * i / steps;
					Vector3 p = origin + dir * d;
					if (!touches(c, p)) continue;
					result.Add(new RaycastHit { collider = c, point = p, distance = d, normal = -dir });
					break;
				}
			return result.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = Sweep(origin, direction, maxDistance, layerMask, (c, p) => DistanceToBounds(c.bounds, p) <= 0);
			hit = hits.Length > 0 ? hits[0] : default(RaycastHit);
			foreach (RaycastHit h in hits) if (h.distance < hit.distance) hit = h;
			return hits.Length > 0;
		}
	}
}
