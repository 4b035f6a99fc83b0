// Stand-in for Unity's physics: rigidbodies and colliders against their bounds (boxes aligned to the axes; rotation is
// not simulated), stepped by Engine.FixedStep: gravity, drag, contact with no bounce and a little friction on what a body
// rests on, OnCollisionEnter to the MonoBehaviours of both objects when a contact begins, sleep, the layer collision
// matrix (Physics.IgnoreLayerCollision), and the queries the battle makes. No more than the battle needs.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		internal static readonly List<Rigidbody> all = new List<Rigidbody>();
		public Rigidbody() { all.Add(this); }
		internal override void ResetClone(GameObject newOwner, int id) { base.ResetClone(newOwner, id); all.Add(this); }

		internal Vector3 v;
		/// <summary>Setting a velocity wakes the body, as in Unity.</summary>
		public Vector3 velocity { get { return v; } set { v = value; if (value != Vector3.zero) WakeUp(); } }
		public float mass = 1, drag, angularDrag = 0.05f, sleepThreshold = 0.005f;
		public bool useGravity = true, isKinematic, detectCollisions = true;
		internal bool sleeping;
		internal int slowSteps;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Impulse: v += force / mass; break;
				default: v += force; break;
			}
			WakeUp();
		}
		public bool IsSleeping() { return sleeping || isKinematic; }
		public void Sleep() { sleeping = true; v = Vector3.zero; }
		public void WakeUp() { sleeping = false; slowSteps = 0; }
	}

	public class Collider : Component
	{
		internal static readonly List<Collider> all = new List<Collider>();
		public Collider() { all.Add(this); }
		internal override void ResetClone(GameObject newOwner, int id) { base.ResetClone(newOwner, id); all.Add(this); }
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// Size is scaled but not turned by the transform's rotation, so a rotated box keeps the
		/// bounds of an unrotated one, whereas Unity's bounds enclose the rotated box.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f;
		public override Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.TransformPoint(center), Vector3.one * (2 * radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)))); } }
	}
	/// <summary>
	/// Its bounds come from the base Collider: a box at the transform's position, sized by
	/// lossyScale, whatever the mesh, whereas in Unity a MeshCollider's bounds enclose its mesh.
	/// </summary>
	public class MeshCollider : Collider { }

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		/// <summary>Deceleration (m/s²) of a body that slides on what it rests on.</summary>
		public static float friction = 6f;
		/// <summary>Fixed steps that a body's energy must stay under its sleepThreshold before it sleeps.</summary>
		public const int SleepSteps = 10;
		static readonly HashSet<int> ignoredLayers = new HashSet<int>();
		static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>The layer collision matrix of the project's settings.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			foreach (int k in new[] { layer1 * 32 + layer2, layer2 * 32 + layer1 }) if (ignore) ignoredLayers.Add(k); else ignoredLayers.Remove(k);
		}

		static bool Live(Component c) { return !c.destroyed && c.gameObject.IsLive && c.gameObject.activeInHierarchy; }

		/// <summary>One fixed step (Engine.FixedStep): moves the awake bodies, resolves their contacts, sends OnCollisionEnter, puts slow bodies to sleep.</summary>
		internal static void Simulate()
		{
			Rigidbody.all.RemoveAll(b => b.destroyed);
			Collider.all.RemoveAll(c => c.destroyed);
			var bodies = Rigidbody.all.FindAll(b => Live(b) && !b.isKinematic && b.detectCollisions);
			if (bodies.Count == 0 && contacts.Count == 0) return;
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody b in bodies)
			{
				if (b.sleeping) continue;
				Vector3 v = b.v;
				if (b.useGravity) v += gravity * dt;
				v *= 1f / (1f + b.drag * dt);
				b.v = v;
				b.transform.position += v * dt;
			}
			var colliders = Collider.all.FindAll(c => c.enabled && !c.isTrigger && Live(c));
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			var entered = new List<KeyValuePair<Collider, Collider>>();
			foreach (Rigidbody b in bodies)
				foreach (Collider mine in b.GetComponents<Collider>())
				{
					if (!colliders.Contains(mine)) continue;
					foreach (Collider other in colliders)
					{
						if (other.gameObject == mine.gameObject || ignoredLayers.Contains(mine.gameObject.layer * 32 + other.gameObject.layer)) continue;
						Rigidbody ob = other.attachedRigidbody;
						if (ob != null && !ob.detectCollisions) continue;
						var key = mine.instanceId < other.instanceId ? new KeyValuePair<Collider, Collider>(mine, other) : new KeyValuePair<Collider, Collider>(other, mine);
						if (now.Contains(key) || !Resolve(b, mine, ob != null && !ob.isKinematic && Live(ob) ? ob : null, other)) continue;
						now.Add(key);
						if (!contacts.Contains(key)) entered.Add(key);
					}
				}
			foreach (Rigidbody b in bodies)
			{
				if (b.sleeping) continue;
				if (0.5f * b.v.sqrMagnitude < b.sleepThreshold) { if (++b.slowSteps >= SleepSteps) b.Sleep(); }
				else b.slowSteps = 0;
			}
			contacts = now;
			// Only OnCollisionEnter is sent here; Unity also sends OnCollisionStay and
			// OnCollisionExit, and trigger messages for isTrigger colliders, which this step
			// leaves out.
			foreach (var pair in entered)
			{
				SendEnter(pair.Key, pair.Value);
				SendEnter(pair.Value, pair.Key);
			}
		}

		/// <summary>Pushes the body out of the other collider along the axis of least overlap (half each when both move) and stops their approach; true when they touch.</summary>
		static bool Resolve(Rigidbody b, Collider mine, Rigidbody ob, Collider other)
		{
			const float skin = 0.01f;
			Bounds x = mine.bounds, y = other.bounds;
			Vector3 d = x.center - y.center, e = x.extents + y.extents;
			float px = e.x - System.Math.Abs(d.x), py = e.y - System.Math.Abs(d.y), pz = e.z - System.Math.Abs(d.z);
			if (px < -skin || py < -skin || pz < -skin) return false;
			Vector3 n = py <= px && py <= pz ? new Vector3(0, d.y >= 0 ? 1 : -1, 0) : px <= pz ? new Vector3(d.x >= 0 ? 1 : -1, 0, 0) : new Vector3(0, 0, d.z >= 0 ? 1 : -1);
			float depth = System.Math.Max(0, System.Math.Min(py, System.Math.Min(px, pz)));
			Vector3 vo = ob != null ? ob.v : Vector3.zero;
			float approach = Vector3.Dot(b.v - vo, n);
			if (ob != null)
			{
				if (ob.sleeping && approach < 0) ob.WakeUp();
				b.transform.position += n * (depth / 2);
				ob.transform.position -= n * (depth / 2);
				if (approach < 0) { b.v -= n * (approach / 2); ob.v += n * (approach / 2); }
			}
			else
			{
				b.transform.position += n * depth;
				if (approach < 0) b.v -= n * approach;
			}
			if (n.y > 0)
			{
				// sliding on what it rests on
				Vector3 v = b.v, h = new Vector3(v.x, 0, v.z);
				float speed = h.magnitude, slowed = System.Math.Max(0, speed - friction * Time.fixedDeltaTime);
				if (speed > 0) b.v = new Vector3(v.x * slowed / speed, v.y, v.z * slowed / speed);
			}
			return true;
		}

		static void SendEnter(Collider self, Collider other)
		{
			var collision = new Collision { collider = other };
			foreach (MonoBehaviour m in self.gameObject.GetComponents<MonoBehaviour>())
				if (m.awoken && !m.destroyed) Engine.CallMessage(m, "OnCollisionEnter", collision);
		}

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

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var result = new List<Collider>();
			// The distance is to each collider's bounds box, so a SphereCollider is reached out at
			// the corners of its box; Unity tests the collider's own shape.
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
				// orientation is not read here: the box stays aligned to the axes, unlike Unity,
				// which turns it by orientation.
				Vector3 d = c.bounds.center - p, e = c.bounds.extents;
				return System.Math.Abs(d.x) <= halfExtents.x + e.x && System.Math.Abs(d.y) <= halfExtents.y + e.y && System.Math.Abs(d.z) <= halfExtents.z + e.z;
			});
		}

		static RaycastHit[] Sweep(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, System.Func<Collider, Vector3, bool> touches)
		{
			var result = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			// Samples every 0.25 units, capped at 4000 steps, so for maxDistance 2000 the gap
			// grows to 0.5 and a collider thinner than a gap can be passed over; Unity's cast
			// sweeps continuously.
			int steps = System.Math.Max(1, (int)(System.Math.Min(maxDistance, 1000f) / 0.25f));
			foreach (Collider c in Candidates(layerMask))
				for (int i = 0; i <= steps; i++)
				{
					float d = maxDistance * i / steps;
					Vector3 p = origin + dir * d;
					if (!touches(c, p)) continue;
					result.Add(new RaycastHit { collider = c, point = p });
					break;
				}
			return result.ToArray();
		}
	}
}
