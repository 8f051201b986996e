// Stand-in for the Unity engine (UnityEngine.dll): meshes as holders of the arrays the scripts set, with
// normals and bounds worked out from them, and the filter, renderer and collider that hold a mesh.
// Nothing is drawn.
namespace UnityEngine {
	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public Vector4[] tangents = new Vector4[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void Clear() {
			vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0];
			colors = new Color[0]; tangents = new Vector4[0]; triangles = new int[0];
		}
		/// <summary>Each vertex gets the sum of its triangles' area-weighted normals, normalized.</summary>
		public void RecalculateNormals() {
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3) {
				Vector3 n = Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]);
				for (int j = i; j < i + 3; j++) normals[triangles[j]] += n;
			}
			for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
		}
		public void RecalculateBounds() {
			bounds = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in vertices) bounds.Encapsulate(v);
		}
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class MeshRenderer : Renderer {
		/// <summary>The world box around the corners of the filter's mesh box.</summary>
		public override Bounds bounds {
			get {
				MeshFilter f = GetComponent<MeshFilter>();
				if (f == null || f.sharedMesh == null) return base.bounds;
				Bounds local = f.sharedMesh.bounds, world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
				for (int i = 1; i < 8; i++)
					world.Encapsulate(transform.TransformPoint(local.min + Vector3.Scale(local.size, new Vector3(i & 1, (i >> 1) & 1, (i >> 2) & 1))));
				return world;
			}
		}
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;

		public override Bounds bounds { get { return sharedMesh == null ? base.bounds : WorldBounds(sharedMesh.bounds); } }

		/// <summary>The nearest of the mesh's triangles (either side) in world space that the ray crosses.</summary>
		internal override bool Raycast(Ray ray, float maxDistance, out RaycastHit hit) {
			hit = new RaycastHit();
			hit.distance = maxDistance;
			if (sharedMesh == null) return false;
			Vector3[] v = sharedMesh.vertices;
			int[] t = sharedMesh.triangles;
			for (int i = 0; i + 2 < t.Length; i += 3) {
				Vector3 a = transform.TransformPoint(v[t[i]]), e1 = transform.TransformPoint(v[t[i + 1]]) - a, e2 = transform.TransformPoint(v[t[i + 2]]) - a;
				Vector3 p = Vector3.Cross(ray.direction, e2), s = ray.origin - a, q = Vector3.Cross(s, e1);
				float det = Vector3.Dot(e1, p);
				if (Mathf.Abs(det) < 1e-9f) continue;
				float u = Vector3.Dot(s, p) / det, w = Vector3.Dot(ray.direction, q) / det, d = Vector3.Dot(e2, q) / det;
				if (u < 0f || w < 0f || u + w > 1f || d < 0f || d > hit.distance) continue;
				hit.distance = d;
				hit.point = ray.GetPoint(d);
				hit.normal = Vector3.Cross(e1, e2).normalized;
				hit.collider = this;
			}
			return hit.collider != null;
		}
	}
}
