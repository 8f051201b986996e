// Stand-in for the Unity engine (UnityEngine.dll): meshes as holders of the arrays the scripts set, with
// normals and bounds worked out from them, meshes combined into one, and the filter, renderer and collider
// that hold a mesh. Nothing is drawn.
using System;

namespace UnityEngine {
	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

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
		/// <summary>Reorders the mesh for the graphics card; nothing is drawn here.</summary>
		public void Optimize() { }

		/// <summary>Replaces this mesh by the given meshes, each put through its matrix, as one submesh.</summary>
		public void CombineMeshes(CombineInstance[] parts) {
			vertices = Join(parts, m => m.vertices, (v, t) => t.MultiplyPoint3x4(v));
			normals = Join(parts, m => m.normals, (n, t) => t.MultiplyVector(n).normalized);
			tangents = Join(parts, m => m.tangents, (v, t) => { Vector4 r = t.MultiplyVector(v).normalized; r.w = v.w; return r; });
			uv = Join(parts, m => m.uv, (v, t) => v);
			uv2 = Join(parts, m => m.uv2, (v, t) => v);
			colors = Join(parts, m => m.colors, (v, t) => v);
			int count = 0, offset = 0;
			foreach (CombineInstance c in parts) count += c.mesh.triangles.Length;
			triangles = new int[count];
			count = 0;
			foreach (CombineInstance c in parts) {
				foreach (int i in c.mesh.triangles) triangles[count++] = i + offset;
				offset += c.mesh.vertices.Length;
			}
			RecalculateBounds();
		}
		/// <summary>One array of all parts' vertex data, default values where a part has none.</summary>
		static T[] Join<T>(CombineInstance[] parts, Func<Mesh, T[]> get, Func<T, Matrix4x4, T> map) {
			int total = 0;
			bool any = false;
			foreach (CombineInstance c in parts) { total += c.mesh.vertices.Length; any |= get(c.mesh).Length > 0; }
			if (!any) return new T[0];
			T[] all = new T[total];
			int at = 0;
			foreach (CombineInstance c in parts) {
				T[] a = get(c.mesh);
				for (int i = 0; i < c.mesh.vertices.Length; i++) all[at + i] = i < a.Length ? map(a[i], c.transform) : default(T);
				at += c.mesh.vertices.Length;
			}
			return all;
		}
		internal Mesh Copy() {
			Mesh m = new Mesh();
			m.name = name;
			m.vertices = (Vector3[])vertices.Clone(); m.normals = (Vector3[])normals.Clone();
			m.uv = (Vector2[])uv.Clone(); m.uv2 = (Vector2[])uv2.Clone(); m.colors = (Color[])colors.Clone();
			m.tangents = (Vector4[])tangents.Clone(); m.triangles = (int[])triangles.Clone(); m.bounds = bounds;
			return m;
		}
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		bool owned;
		/// <summary>The filter's own copy of its mesh, made at the first use, as in Unity.</summary>
		public Mesh mesh {
			get {
				if (!owned && sharedMesh != null) { sharedMesh = sharedMesh.Copy(); owned = true; }
				return sharedMesh;
			}
			set { sharedMesh = value; owned = false; }
		}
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
