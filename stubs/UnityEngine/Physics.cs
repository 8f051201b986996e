// Stand-in for the Unity engine (UnityEngine.dll): plain physics. Rigidbodies integrate their forces, gravity and
// drag each fixed step, linear and angular (inertia of the body's box); ray casts against the enabled box (oriented)
// and mesh colliders of active objects, filtered by layer mask; trigger and collision messages from overlapping
// world bounds where one side has a rigidbody. No collision response.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	/// <summary>
	/// Moves the bodies and reports overlaps whenever PlayerLoop raises physicsStep, which Install
	/// hooks at module load. The touching table carries overlapping pairs from one step to the next
	/// so that enter, stay and exit can be told apart. ForceMode here lacks Unity's VelocityChange.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse }

	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	/// <summary>What a collider's object is told of the other side of a contact.</summary>
	public class Collision {
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
		public bool isKinematic, useGravity = true;
		Vector3 acceleration, angularAcceleration;
		bool centerSet;
		Vector3 m_CenterOfMass;

		/// <summary>In the body's space; unless set, the centre of its own box collider.</summary>
		public Vector3 centerOfMass {
			// Unity works out the centre of mass from all of the body's colliders; this stub uses
			// only a BoxCollider on the same object, or zero until it is set.
			get { BoxCollider box = GetComponent<BoxCollider>(); return centerSet || box == null ? m_CenterOfMass : box.center; }
			set { m_CenterOfMass = value; centerSet = true; }
		}
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		/// <summary>
		/// Does nothing, as bodies never sleep in this stub; Unity wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) {
			Vector3 a = mode == ForceMode.Force || mode == ForceMode.Impulse ? force / mass : force;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) acceleration += a; else velocity += a;
		}
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode) {
			Vector3 a = mode == ForceMode.Force || mode == ForceMode.Impulse ? ThroughInertia(torque) : torque;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) angularAcceleration += a; else angularVelocity += a;
		}
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) {
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}
		public Vector3 GetPointVelocity(Vector3 point) { return velocity + Vector3.Cross(angularVelocity, point - worldCenterOfMass); }

		/// <summary>A world torque divided by the inertia of a solid box the size of the body's box collider.</summary>
		Vector3 ThroughInertia(Vector3 torque) {
			BoxCollider box = GetComponent<BoxCollider>();
			// Unity derives the inertia tensor from all attached colliders; here only this
			// object's box collider counts, or a unit cube if it has none.
			Vector3 s = box != null ? Vector3.Scale(box.size, transform.lossyScale) : Vector3.one, t = transform.InverseTransformDirection(torque);
			Vector3 i = new Vector3(s.y * s.y + s.z * s.z, s.x * s.x + s.z * s.z, s.x * s.x + s.y * s.y) * (mass / 12f);
			return transform.TransformDirection(new Vector3(t.x / i.x, t.y / i.y, t.z / i.z));
		}

		internal void Step(float dt) {
			if (!isKinematic) {
				velocity += (acceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
				velocity *= Mathf.Clamp01(1f - drag * dt);
				angularVelocity += angularAcceleration * dt;
				angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
				if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
				Vector3 center = worldCenterOfMass + velocity * dt;
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
				transform.position += center - worldCenterOfMass;
			}
			acceleration = angularAcceleration = Vector3.zero;
		}
	}

	public class Collider : Component {
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody {
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		/// <summary>The world box around the collider.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>The world box around the corners of a box in the collider's space.</summary>
		internal Bounds WorldBounds(Bounds local) {
			Bounds world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
			for (int i = 1; i < 8; i++)
				world.Encapsulate(transform.TransformPoint(local.min + Vector3.Scale(local.size, new Vector3(i & 1, (i >> 1) & 1, (i >> 2) & 1))));
			return world;
		}
		/// <summary>The nearest hit of the ray within maxDistance, if any.</summary>
		internal virtual bool Raycast(Ray ray, float maxDistance, out RaycastHit hit) { hit = new RaycastHit(); return false; }
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;

		public override Bounds bounds { get { return WorldBounds(new Bounds(center, size)); } }

		/// <summary>Slab test in the box's own space, where distances along the ray stay those of the world ray;
		/// a ray starting inside does not hit.</summary>
		internal override bool Raycast(Ray ray, float maxDistance, out RaycastHit hit) {
			hit = new RaycastHit();
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = 0f, far = maxDistance;
			int axis = -1;
			for (int i = 0; i < 3; i++) {
				float e = size[i] * 0.5f;
				if (Mathf.Abs(d[i]) < 1e-9f) {
					if (Mathf.Abs(o[i]) > e) return false;
					continue;
				}
				float t1 = (-e - o[i]) / d[i], t2 = (e - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > near) { near = t1; axis = i; }
				far = Mathf.Min(far, t2);
				if (near > far) return false;
			}
			if (axis < 0) return false;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0f ? -1f : 1f;
			hit.distance = near;
			hit.point = ray.GetPoint(near);
			hit.normal = transform.TransformDirection(n);
			hit.collider = this;
			return true;
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<long> ignored = new HashSet<long>();
		static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

		[ModuleInitializer]
		internal static void Install() { PlayerLoop.physicsStep += Step; }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			Ray ray = new Ray(origin, direction);
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider))) {
				RaycastHit h;
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, found ? hitInfo.distance : distance, out h)) {
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) {
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) {
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}
		/// <summary>The enabled colliders in the mask whose bounds come within radius of position.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) {
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider))) {
				Bounds b = c.bounds;
				// Tests the collider's world bounds box rather than its actual shape as Unity
				// does, so a rotated box can match a sphere that misses it.
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (Vector3.Max(b.min, Vector3.Min(position, b.max)) - position).sqrMagnitude <= radius * radius)
					found.Add(c);
			}
			return found.ToArray();
		}
		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) {
			if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
		}
		static long Key(Collider a, Collider b) {
			int i = a.GetInstanceID(), j = b.GetInstanceID();
			return i < j ? ((long)i << 32) | (uint)j : ((long)j << 32) | (uint)i;
		}

		/// <summary>Moves the bodies, then tells both sides of each pair whose bounds began, went on or ceased to overlap.</summary>
		static void Step() {
			foreach (Rigidbody r in Object.FindObjectsOfType(typeof(Rigidbody))) r.Step(Time.fixedDeltaTime);
			List<Collider> all = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider))) if (c.enabled) all.Add(c);
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					long key = Key(a, b);
					if ((ra == null && rb == null) || ra == rb || ignored.Contains(key) || !a.bounds.Intersects(b.bounds)) continue;
					now[key] = new[] { a, b };
					bool trigger = a.isTrigger || b.isTrigger, stay = touching.Remove(key);
					// No OnCollisionStay is sent while a non-trigger pair keeps overlapping,
					// unlike Unity, which sends it each physics step.
					if (!stay) Tell(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
					else if (trigger) Tell(a, b, "OnTriggerStay");
				}
			foreach (Collider[] pair in touching.Values)
				if (pair[0] && pair[1]) Tell(pair[0], pair[1], pair[0].isTrigger || pair[1].isTrigger ? "OnTriggerExit" : "OnCollisionExit");
			touching = now;
		}
		static void Tell(Collider a, Collider b, string message) {
			Tell(a, b, message, a.gameObject);
			Tell(b, a, message, b.gameObject);
		}
		/// <summary>Sends to the collider's object, and to its body's object if that is another.</summary>
		static void Tell(Collider self, Collider other, string message, GameObject to) {
			object arg = other;
			if (message.StartsWith("OnCollision")) {
				Rigidbody r = self.attachedRigidbody, o = other.attachedRigidbody;
				Bounds a = self.bounds, b = other.bounds;
				Collision c = new Collision { collider = other, relativeVelocity = (r != null ? r.velocity : Vector3.zero) - (o != null ? o.velocity : Vector3.zero) };
				// Gives one contact at the centre of the overlap of the two bounds boxes, where
				// Unity reports the actual contact points.
				c.contacts = new[] { new ContactPoint { point = (Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) * 0.5f } };
				arg = c;
			}
			to.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != to) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
		internal static void Reset() { ignored.Clear(); touching.Clear(); gravity = new Vector3(0f, -9.81f, 0f); }
	}
}
