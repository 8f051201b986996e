/*
 * Builds fading tyre-skid strips as meshes. Each caller and material pair owns one SkidmarkMesh
 * under a shared root made in Start, which must run before the first point is added.
 * AddSkidmarkPoint appends a point, trims the oldest past the cap and, when the point continues
 * the last one, rebuilds the whole mesh from the point list. BuildMeshFor computes each point's
 * alpha, AddPoint turns each point into a left and right vertex and joins consecutive pairs with
 * two triangles, and Apply uploads the lists.
 */
using UnityEngine;
using System.Collections.Generic;


class SkidmarkMesh {

	public GameObject target;
	public MeshFilter filter;
	public float lastTime = -100;
	public List<PointData> points = new List<PointData>();
	public List<int> triangles = new List<int>();
	public List<Vector3> vertices = new List<Vector3>();
	public List<Vector2> texcoords = new List<Vector2>();
	public List<Color> colors = new List<Color>(4);

	public SkidmarkMesh(Transform root, Material material)
    {
		target = new GameObject("skid");
		target.transform.parent = root.transform;
		filter = target.AddComponent<MeshFilter>();
		filter.sharedMesh = new Mesh();
		MeshRenderer meshout = target.AddComponent<MeshRenderer>();
		meshout.material = material;
	}

	public void Clear()
    {
		triangles.Clear();
		vertices.Clear();
		texcoords.Clear();
		colors.Clear();
	}

	public void AddPoint(PointData point, float alpha)
    {
		// The new pair takes index and index+1; the previous pair sits at index-2 and index-1.
		int index = vertices.Count;
		Color pointColor = point.color;
		pointColor.a *= alpha;
		vertices.Add(point.position + point.right * point.width);
		vertices.Add(point.position - point.right * point.width);
		texcoords.Add(new Vector2(0, point.tex));
		texcoords.Add(new Vector2(1, point.tex));
		colors.Add(pointColor);
		colors.Add(pointColor);

		// Two triangles join the previous pair to this one as a quad; a point that starts a strip
		// adds vertices only.
		if(point.continuation)
        {
			if (index != 0)
            {
				triangles.Add(index - 1);
				triangles.Add(index - 2);
				triangles.Add(index);

				triangles.Add(index - 1);
				triangles.Add(index);
				triangles.Add(index + 1);
			}
		}
	}

	public void Apply() {
		Mesh mesh = filter.sharedMesh;
		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.colors = colors.ToArray();
		mesh.uv = texcoords.ToArray();
	}
}

class PointData {
	public Vector3 position;
	public Vector3 forward;
	public Vector3 up;
	public Vector3 right;
	public bool continuation;
	public Color color;
	public float tex;
	public float width = 0.2f;

	public PointData(Vector3 pos, Vector3 fwd, Vector3 u, bool cont, float w, Color c, float t) {
		position = pos;
		forward = fwd;
		// Right is perpendicular to forward and up, and offsets the two edge vertices by width.
		right = Vector3.Cross(fwd, u).normalized;
		up = u;
		continuation = cont;
		width = w;
		color = c;
		tex = t;
	}
}

public class SkidmarkGenerator : MonoBehaviour {

	// Global root for all skidmarks.
	public static GameObject skidmarkRoot;

	// Default material for skidmarks.
	public Material defaultMaterial;

	// Maximum skidmarks per skid.
	public int maxSkidMarkPoints = 200;

	// Time limit between a point and the next point to treat them as continous if newAdd == false.
	public float maximumContinuationTime = 0.1f;

	// Texture tiling along skidmarks
	public float texturePerMeter = 0.5f;

	// The fading of the segmentFadeLength steds begind the orginal points after time is completed.
	// (Fading stresched)
	public float segmentFadeLength = 0.5f;
	// The fading of the last 'fadeOutLength' meters before fully fadeout..
	// (Fading swept)
	public float fadeOutLength = 0.5f;

	// Each AddSkidmarkPoint- call can be assinged a key.
	// SkidmarkMesh contains the point data and the filter then stiched togeter to get the desiered mesh.
	static Dictionary<SkidEntry, SkidmarkMesh> skids = new Dictionary<SkidEntry, SkidmarkMesh>();

	// Init-method.
	void Start() {
		skidmarkRoot = new GameObject("Skidmarks");
	}

	// Builds a mesh from a Skidmarks' point data.
	void BuildMeshFor(SkidmarkMesh data) {
        data.Clear();

        float segmentLength = 0f;
        float fadePointer = 0f;
        float fadeOutPointer = 0;

		for (int i = 0; i < data.points.Count; i++) {
			PointData point = data.points[i];
			segmentLength = 0f;

			if (point.continuation && i != 0) {
				segmentLength = (point.position - data.points[i-1].position).magnitude;
			} else {
				// A point that starts a strip resets the fade, so each strip fades in from alpha 0
				// over segmentFadeLength meters. Example: a 0.5 m fade with 0.25 m segments gives
				// alphas 0, 0.5, 1.
				fadePointer = 0;
			}
            fadePointer += segmentLength / segmentFadeLength;
			// Never reset, so it ramps up from the oldest point over fadeOutLength meters.
			fadeOutPointer += segmentLength / fadeOutLength;
			fadePointer = Mathf.Clamp01(fadePointer);
			fadeOutPointer = Mathf.Clamp01(fadeOutPointer);

            // Both counts are ints, so the factor is 0 while fewer than maxSkidMarkPoints points
            // exist and 1 once the list is full; the tail fade applies only to full skids.
            float alpha = fadePointer * Mathf.Lerp(1f, fadeOutPointer, (data.points.Count / maxSkidMarkPoints));
			data.AddPoint(point, alpha);
		}
		data.Apply();
	}

	void Create(SkidEntry se) {
		SkidmarkMesh value = new SkidmarkMesh(SkidmarkGenerator.skidmarkRoot.transform, se.material);
		skids.Add(se, value);
	}

	public void AddSkidmarkPoint(object createFor, Color c, Vector3 position, Vector3 forward, Vector3 up, float wheelWidth) {
		AddSkidmarkPoint(createFor, c, position, forward, up, wheelWidth, defaultMaterial);
	}

	public void AddSkidmarkPoint(object createFor, Color c, Vector3 position, Vector3 forward, Vector3 up, float wheelWidth, Material m) {
		SkidEntry materialEntry = new SkidEntry(createFor, m);
		if (!skids.ContainsKey(materialEntry)) {
			Create(materialEntry);
		}

		SkidmarkMesh curSkid = skids[materialEntry];
		// A point continues the strip only if it arrives within maximumContinuationTime of the
		// previous one.
		bool continuation = Time.time - curSkid.lastTime <  maximumContinuationTime;
		curSkid.lastTime = Time.time;

		float lastTex = 0;

		if(curSkid.points.Count > 0) {
			// The texture coordinate grows with distance. Example: 1 m from the previous point at
			// texturePerMeter 0.5 adds 2.
			lastTex = curSkid.points[curSkid.points.Count - 1].tex + (curSkid.points[curSkid.points.Count - 1].position - position).magnitude / texturePerMeter;
		}

		curSkid.points.Add(new PointData(position,forward, up, continuation, wheelWidth, c, lastTex));
		while (curSkid.points.Count > maxSkidMarkPoints)	curSkid.points.RemoveAt(0);
		// The oldest kept point must start a strip, so no triangles reach back to removed points
		// and its fade starts at 0.
		curSkid.points[0].continuation = false;

		// A point that starts a strip is stored, but the mesh is not rebuilt until the next
		// continuing point.
		if (continuation) BuildMeshFor(curSkid);

	}
}

struct SkidEntry {
	public object caller;
	public Material material;

	public SkidEntry(object c, Material m) {
		caller = c;
		material = m;
	}

	public override bool Equals(System.Object obj) {
		// If parameter is null return false.
		if (!(obj is SkidEntry)) {
			return false;
		}
		SkidEntry p = (SkidEntry) obj;

		// Keys match only when both caller and material match, so one caller can own a separate
		// skid per material.
		return (p.caller == caller && p.material == material);

	}

	public override int GetHashCode()
	{
		 return caller.GetHashCode() ^ material.GetHashCode();
	}

	 public static bool operator ==(SkidEntry x, SkidEntry y)
	 {
		  return x.caller == y.caller && x.material == y.material;
	 }

	 public static bool operator !=(SkidEntry x, SkidEntry y)
	 {
		  return !(x == y);
	 }
}
