// Stand-in for the Unity engine (UnityEngine.dll): colliders and plain ray casts against the enabled box
// (oriented) and mesh colliders of active objects, filtered by layer mask. No collision response.
namespace UnityEngine {
	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public class Collider : Component {
		public bool enabled = true;
		/// <summary>The nearest hit of the ray within maxDistance, if any.</summary>
		internal virtual bool Raycast(Ray ray, float maxDistance, out RaycastHit hit) { hit = new RaycastHit(); return false; }
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;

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
	}
}
