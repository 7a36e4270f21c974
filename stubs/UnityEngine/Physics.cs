// Stand-in for Unity's physics: axis-aligned box colliders, rays, sweeps, simple rigidbodies,
// and a NavMeshAgent that walks straight to its destination on the ground plane.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Axis-aligned boxes stand in for Unity's colliders. Unlike Unity, a BoxCollider here ignores
	/// its transform's rotation, and a plain Collider is a zero-size box at its position. Step
	/// moves each rigidbody one axis at a time and zeroes its velocity on any blocked axis, with no
	/// bounce, friction or mass in the response.
	/// </summary>
	public class Collider : Component {
		public bool enabled = true;
		internal virtual void Box (out Vector3 min, out Vector3 max) { min = max = transform.position; }
		internal bool usable { get { return enabled && !dead && go.live; } }
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		internal override void Box (out Vector3 min, out Vector3 max) {
			Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(center, s);
			Vector3 h = Vector3.Scale(size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))) / 2;
			min = c - h;
			max = c + h;
		}
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public class Collision {
		public GameObject gameObject;
		public Vector3 relativeVelocity;
		public Transform transform { get { return gameObject.transform; } }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static List<Collider> All (int mask) {
			return Engine.Components<Collider>().FindAll(c => c.usable && (mask & (1 << c.gameObject.layer)) != 0);
		}

		// Where a ray from o along d first enters the box grown by grow; false when it starts inside.
		static bool Enter (Vector3 o, Vector3 d, Vector3 min, Vector3 max, float maxT, out float t, out Vector3 normal) {
			float near = float.MinValue, far = float.MaxValue;
			normal = Vector3.zero;
			t = 0;
			bool inside = true;
			for (int i = 0; i < 3; i++) {
				if (o[i] < min[i] || o[i] > max[i]) inside = false;
				if (Mathf.Abs(d[i]) < 1e-7f) {
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
				if (a > b) { float x = a; a = b; b = x; }
				if (a > near) { near = a; normal = Vector3.zero; normal[i] = d[i] > 0 ? -1 : 1; }
				if (b < far) far = b;
			}
			t = near;
			return !inside && near <= far && near >= 0 && near <= maxT;
		}

		static bool Cast (Vector3 o, Vector3 d, Vector3 half, List<Collider> colliders, float maxDistance, out RaycastHit hit) {
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in colliders) {
				Vector3 min, max, n;
				float t;
				c.Box(out min, out max);
				if (Enter(o, d, min - half, max + half, maxDistance, out t, out n) && t < hit.distance)
					hit = new RaycastHit { point = o + d * t, normal = n, distance = t, collider = c };
			}
			return hit.collider != null;
		}

		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
			return Cast(ray.origin, ray.direction, Vector3.zero, All(layerMask), maxDistance, out hit);
		}
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask) {
			return All(layerMask).FindAll(c => {
				Vector3 min, max;
				c.Box(out min, out max);
				Vector3 near = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				return Vector3.Distance(near, position) <= radius;
			}).ToArray();
		}

		/// <summary>
		/// Unlike Unity, which sweeps every collider of the body, this stub sweeps only the box of
		/// the first collider found in its children.
		/// </summary>
		internal static bool SweepTest (Rigidbody body, Vector3 direction, out RaycastHit hit, float distance) {
			Collider own = body.GetComponentInChildren<Collider>();
			hit = new RaycastHit();
			if (!own) return false;
			Vector3 min, max;
			own.Box(out min, out max);
			return Cast((min + max) / 2, direction.normalized, (max - min) / 2, Others(body, -1), distance, out hit);
		}

		static List<Collider> Others (Rigidbody body, int mask) {
			Transform root = body.transform;
			return All(mask).FindAll(c => {
				for (Transform t = c.transform; t; t = t.parent) if (t == root) return false;
				return true;
			});
		}

		// One fixed step: each body moves axis by axis and stops where its box meets another collider.
		internal static void Step () {
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody b in Engine.Components<Rigidbody>()) {
				if (b.dead) continue;
				// A body at rest sleeps, as in Unity, until a force or a new velocity wakes it.
				if (b.useGravity && b.velocity.sqrMagnitude == 0 && b.contacts.Count > 0) continue;
				if (b.useGravity) b.velocity += gravity * dt;
				Collider own = b.GetComponentInChildren<Collider>();
				Vector3 before = b.velocity;
				List<Collider> touched = new List<Collider>();
				if (!own || !own.enabled) {
					b.transform.position += b.velocity * dt;
					continue;
				}
				List<Collider> others = Others(b, -1);
				for (int axis = 0; axis < 3; axis++) {
					float delta = b.velocity[axis] * dt;
					if (delta == 0) continue;
					Vector3 min, max, omin, omax;
					own.Box(out min, out max);
					Collider first = null;
					foreach (Collider c in others) {
						c.Box(out omin, out omax);
						bool across = true;
						for (int i = 0; i < 3; i++) if (i != axis && (omin[i] >= max[i] || omax[i] <= min[i])) across = false;
						float gap = delta > 0 ? omin[axis] - max[axis] : min[axis] - omax[axis];
						if (across && gap >= 0 && gap <= Mathf.Abs(delta)) {
							delta = delta > 0 ? gap : -gap;
							first = c;
						}
					}
					Vector3 move = Vector3.zero;
					move[axis] = delta;
					b.transform.position += move;
					if (first) {
						Vector3 v = b.velocity;
						v[axis] = 0;
						b.velocity = v;
						if (!touched.Contains(first)) touched.Add(first);
					}
				}
				foreach (Collider c in touched)
					if (!b.contacts.Contains(c)) {
						Rigidbody other = c.GetComponent<Rigidbody>();
						Vector3 rel = before - (other ? other.velocity : Vector3.zero);
						b.gameObject.SendMessageQuiet("OnCollisionEnter", new Collision { gameObject = c.gameObject, relativeVelocity = rel });
						c.gameObject.SendMessageQuiet("OnCollisionEnter", new Collision { gameObject = b.gameObject, relativeVelocity = -rel });
					}
				b.contacts = touched;
			}
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		internal List<Collider> contacts = new List<Collider>();
		public void AddForce (Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
		public bool SweepTest (Vector3 direction, out RaycastHit hit, float distance) { return Physics.SweepTest(this, direction, out hit, distance); }
	}

	/// <summary>
	/// Unlike Unity's agent, this one ignores the NavMesh and obstacles and moves at full speed
	/// with no acceleration. It also turns instantly, always reports pathPending as false, and its
	/// SetDestination always returns true.
	/// </summary>
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f, stoppingDistance;
		public Vector3 destination;
		public bool pathPending { get { return false; } }
		public bool SetDestination (Vector3 target) { destination = target; return true; }
		internal void Move () {
			Vector3 d = destination - transform.position;
			d.y = 0;
			float left = d.magnitude - stoppingDistance;
			if (left <= 0) return;
			transform.rotation = Quaternion.LookRotation(d);
			transform.position += d.normalized * Mathf.Min(left, speed * Time.deltaTime);
		}
	}
}
