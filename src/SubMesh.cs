/*
 * Collects geometry for one road mesh and writes it to a rendered or collider GameObject. Callers
 * add cross-sections with AddStrip, and each one is stitched to the previous until EndStrip or
 * Create breaks the chain. AddTriangulatedHull fills flat areas. Create copies the lists into
 * outputMesh, reusing outputObject when it exists, then empties the lists for the next build.
 * uv2Type decides whether XZ positions scaled into uv2Bounds go to the second UV set or to vertex
 * colours.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SubMesh
{
	//GEOMETRY--------->
	public List<Vector3>    vertices;
	public List<Vector4>    tangents;
	public List<Color>      colors;
	public List<Vector2>    uv1;
	public List<Vector2>    uv2;
	public List<int>        triangles;
	//<-----------GEOMETRY
	
	public ProfileSubMesh  profile;
	
	public GameObject       outputObject;
	public Mesh                     outputMesh;
	
	public Material material;
	
	private string       tag;
	private LayerMask    layer;
	
	private LayerMask raycastLayer;
	
	public float  texturePerMeter;
	
	public float  smoothingAngle;
	
	public UV2Type uv2Type;
	public Bounds uv2Bounds;
	
	public bool   raycast;
	
	/// <summary>
	/// Holds the vertex index where the previous strip starts, or -1 when the next strip joins
	/// nothing.
	/// </summary>
	private int lastVertexStrip = -1;
	
	public SubMesh(ProfileSubMesh prof, bool ray, LayerMask raycastL, float smooth, UV2Type uvType, GameObject reference)
	{
		raycast = ray;
		smoothingAngle = smooth;
		uv2Type = uvType;
		if (reference != null)
			uv2Bounds = GetBounds (reference);
		vertices = new List<Vector3>();
		tangents = new List<Vector4>();
		uv1      = new List<Vector2>();
		uv2      = new List<Vector2>();
		colors	 = new List<Color>();
		triangles= new List<int>();
		profile = prof;
		material = profile.material;
		tag = prof.tag;
		layer = prof.layer;
		raycastLayer = raycastL;
		texturePerMeter = prof.texturePerMeter;
		outputMesh = new Mesh();
		outputObject = null;
		
		lastVertexStrip = -1;
	}
	
	public SubMesh(Material m, float tpm, bool ray, LayerMask raycastL, float smooth, UV2Type uvType, GameObject reference)
	{
		raycast = ray;
		smoothingAngle = smooth;
		uv2Type = uvType;
		if (reference != null)
			uv2Bounds = GetBounds (reference);
		vertices = new List<Vector3>();
		tangents = new List<Vector4>();
		uv1      = new List<Vector2>();
		uv2      = new List<Vector2>();
		colors	 = new List<Color>();
		triangles= new List<int>();
		raycastLayer = raycastL;
		material = m;
		texturePerMeter = tpm;
		outputMesh = new Mesh();
		outputObject = null;
		
		lastVertexStrip = -1;
	}
	
	public SubMesh(string t, LayerMask l, float tpm, bool ray, LayerMask raycastL, float smooth, UV2Type uvType, GameObject reference)
	{
		raycast = ray;
		smoothingAngle = smooth;
		uv2Type = uvType;
		if (reference != null)
			uv2Bounds = GetBounds (reference);
		vertices = new List<Vector3>();
		tangents = new List<Vector4>();
		uv1      = new List<Vector2>();
		uv2      = new List<Vector2>();
		colors	 = new List<Color>();
		triangles= new List<int>();
		tag = t;
		layer = l;
		raycastLayer = raycastL;
		texturePerMeter = tpm;
		outputMesh = new Mesh();
		outputObject = null;
		
		lastVertexStrip = -1;
	}
	
	/// <summary>
	/// Set-only: picks the profile's alternative material when the value is true and an alternative
	/// exists, otherwise the main material. Has no effect without a profile.
	/// </summary>
	public bool useAlternativeMaterial
	{
		set
		{
			if (profile != null)
				material = (profile.materialAlternative != null && value) ? profile.materialAlternative : profile.material;
		}
	}
	
	/// <summary>
	/// Returns a renderer's world bounds, or a terrain's box built from its position and size,
	/// otherwise an empty Bounds.
	/// </summary>
	private Bounds GetBounds(GameObject go)
	{
		Renderer r = go.GetComponent<Renderer>();
		if (r != null)
		{
			return r.bounds;
		}
		Terrain t = go.GetComponent<Terrain>();
		if (t != null)
		{
			Vector3 s = t.terrainData.size;
			return new Bounds(go.transform.position+ s*0.5f, s);
		}
		return new Bounds();
	}
	
	void CreateGraphic(GameObject root)
	{
		string name = "MeshNode " + ((material == null) ? "<NULL>" : material.name);
		if (outputObject)
		{
			outputObject.name = name;
		}
		else
		{
			outputObject = new GameObject(name, typeof(MeshRenderer), typeof(MeshFilter));
			outputObject.transform.parent = root.transform;
		}
		
		outputObject.GetComponent <MeshFilter>().sharedMesh = outputMesh;
		outputObject.GetComponent <Renderer>().sharedMaterial = material;
		
		// Placing the object at the origin unrotated makes mesh coordinates act as world
		// coordinates.
		outputObject.transform.position = Vector3.zero;
		outputObject.transform.rotation = Quaternion.identity;
		
		outputMesh.vertices = vertices.ToArray();
		outputMesh.uv = uv1.ToArray();
		// Writes only the channel chosen by uv2Type, which matches the list that AddStrip filled.
		if (uv2Type == UV2Type.classicUV2)
		{
			outputMesh.uv2 = uv2.ToArray();
		}
		else if(uv2Type == UV2Type.classicUV2InVertexColorsPlusBeast)
		{
			outputMesh.colors = colors.ToArray();
		}
		outputMesh.triangles = triangles.ToArray();
		outputMesh.RecalculateNormals();
		outputMesh.tangents = tangents.ToArray();
		outputMesh.RecalculateBounds();
		
	}
	
	void CreateCollider(GameObject root)
	{
		string name = "ColliderNode " + ((material == null) ? "<NULL>" : material.name);
		if (outputObject)
		{
			outputObject.name = name;
		}
		else
		{
			outputObject = new GameObject(name, typeof(MeshCollider));
			outputObject.transform.parent = root.transform;
		}
		
		outputObject.transform.position = Vector3.zero;
		outputObject.transform.rotation = Quaternion.identity;
		
		outputObject.tag = tag;
		outputObject.layer = layer;
		
		outputMesh.vertices = vertices.ToArray();
		outputMesh.uv = uv1.ToArray();
		outputMesh.triangles = triangles.ToArray();
		outputMesh.RecalculateNormals();
		outputMesh.tangents = tangents.ToArray();
		outputMesh.RecalculateBounds();
		// Assigns the mesh to the collider last, after the geometry is filled.
		outputObject.GetComponent <MeshCollider>().sharedMesh = outputMesh;
	}
	
	/// <summary>
	/// Clears the mesh first to drop old triangles before new vertex arrays are assigned. A
	/// MeshType other than graphic or collider writes nothing. In every case the lists and strip
	/// link are reset afterwards.
	/// </summary>
	public GameObject Create(GameObject root, MeshType mt)
	{
		// recreate the mesh
		outputMesh.Clear();
		
		if (mt == MeshType.graphic)
		{
			CreateGraphic (root);
		}
		else if(mt == MeshType.collider)
		{
			CreateCollider (root);
		}
		
		// clear the geometry
		vertices.Clear();
		tangents.Clear();
		uv1.Clear();
		uv2.Clear();
		colors.Clear();
		triangles.Clear();
		
		lastVertexStrip = -1;
		
		return outputObject;
	}
	
	public void EndStrip()
	{
		lastVertexStrip = -1;
	}
	
	void AddTriangle(int indexA, int indexB, int indexC)
	{
		triangles.Add(indexA);
		triangles.Add(indexB);
		triangles.Add(indexC);
	}
	
	/// <summary>
	/// Adds two triangles per quad. count is the new strip's vertex count, and the previous strip
	/// is assumed to match it. Where neighbouring vertices of the first strip coincide, as at a
	/// duplicated hard edge, the quad is skipped.
	/// </summary>
	void ConnectStrips(int indexA, int indexB, int count)
	{
		for (int i = 0; i < count-1; i++)
		{
			if (vertices[indexA+i] == vertices[indexA+1+i]) continue;

			AddTriangle(indexA+i+1, indexA+i, indexB+i);
			AddTriangle(indexB+i+1, indexA+i+1, indexB+i);
		}
	}
	
	public void AddStrip(Vector3 pos, Vector3 dir, Vector3 up, float texcoordYL, float texcoordYR, float meshWidth, float meshHeight, bool split, List<Vector3> inners)
	{
		// dir is replaced by the sideways axis scaled by meshWidth, so profile x spreads points
		// across the road.
		Vector3 side = Vector3.Cross(up, dir).normalized;
		dir = side * meshWidth;
		up *= meshHeight;
		
		int offset = vertices.Count;
		
		// Split mode uses only the left half of the profile. An empty profile adds nothing and
		// leaves the strip link unchanged.
		List<ProfilePoint> half = split ? profile.leftHalf : profile.points;
		
		if (half.Count == 0) return;
		
		Vector3 lastNormal = half[0].normal;
		
		for (int i = 0; i < half.Count; i++)
		{
			ProfilePoint p = half[i];
			Vector3 point = p.GetProfileCoordinate (pos, dir, up, raycast, raycastLayer);
			
			vertices .Add(point);
			
			// Profile x from -1 to 1 maps to 0..1: x = -1 takes texcoordYL, x = 1 takes
			// texcoordYR, and x = 0 takes their mean.
			float texY =  Mathf.Lerp (texcoordYL, texcoordYR, (p.position.x+1)/2);
			
			uv1      .Add(new Vector2(p.texcoordX, texY));
			if (uv2Type == UV2Type.classicUV2)
			{
				uv2      .Add(new Vector2((point.x - uv2Bounds.min.x)/uv2Bounds.size.x, (point.z - uv2Bounds.min.z)/uv2Bounds.size.z));
			}
			else if(uv2Type == UV2Type.classicUV2InVertexColorsPlusBeast)
			{
				colors.Add (new Color((point.x - uv2Bounds.min.x)/uv2Bounds.size.x, (point.z - uv2Bounds.min.z)/uv2Bounds.size.z,0,0));
			}
			
			tangents .Add( new Vector4(side.x, side.y, side.z, 1));
			
			// Split points go to inners for the hull and skip the normal update.
			if (split && p.isSplitPoint)
			{
				if (inners != null)
				{
					inners.Add (point);
				}
				continue;
			}
			else if(Vector3.Dot(p.normal, lastNormal) < 0.2f) //duplicates vertices at hard edges of the profile
			{
				// For unit normals, a dot below 0.2 means they differ by more than about 78
				// degrees.
				vertices .Add(point);
				
				uv1      .Add(new Vector2(p.texcoordX, texY));
				
				tangents .Add( new Vector4(side.x, side.y, side.z, 1));
				
				if (uv2Type == UV2Type.classicUV2)
				{
					uv2      .Add(new Vector2((point.x - uv2Bounds.min.x)/uv2Bounds.size.x, (point.z - uv2Bounds.min.z)/uv2Bounds.size.z));
				}
				else if(uv2Type == UV2Type.classicUV2InVertexColorsPlusBeast)
				{
					colors.Add (new Color((point.x - uv2Bounds.min.x)/uv2Bounds.size.x, (point.z - uv2Bounds.min.z)/uv2Bounds.size.z,0,0));
				}
			}
			
			lastNormal = p.normal;
		}
		
		
		// This strip becomes the one the next call joins.
		if (lastVertexStrip != -1)
		{
			ConnectStrips(lastVertexStrip, offset, vertices.Count-offset);
		}
		
		lastVertexStrip = offset;
	}
	
	/// <summary>
	/// Fills the polygon of inners projected to XZ. Each UV is the offset from the minimum XZ
	/// corner times texturePerMeter, so 3 m past the minimum x with texturePerMeter 0.5 gives u =
	/// 1.5. inners must not be empty.
	/// </summary>
	public void AddTriangulatedHull(List<Vector3> inners)
	{
		Rect r = Rect.MinMaxRect (inners[0].x, inners[0].z, inners[0].x, inners[0].z);
		
		for (int i = 0; i < inners.Count; i++)
		{
			if (inners[i].x < r.xMin)
				r.xMin = inners[i].x;
			if (inners[i].z < r.yMin)
				r.yMin = inners[i].z;
			if (inners[i].x > r.xMax)
				r.xMax = inners[i].x;
			if (inners[i].z > r.yMax)
				r.yMax = inners[i].z;
		}
		
		Vector2[] p = new Vector2[inners.Count];
		
		for (int i = 0; i < inners.Count; i++)
		{
			p[i] = new Vector2(inners[i].x, inners[i].z);
			Vector2 t = new Vector2(inners[i].x - r.xMin, inners[i].z - r.yMin) * texturePerMeter;
			uv1.Add(t);
			tangents.Add(new Vector4(1, 0, 0, 1));
			
			if (uv2Type == UV2Type.classicUV2)
			{
				uv2      .Add(new Vector2((inners[i].x - uv2Bounds.min.x)/uv2Bounds.size.x, (inners[i].z - uv2Bounds.min.z)/uv2Bounds.size.z));
			}
			else if(uv2Type == UV2Type.classicUV2InVertexColorsPlusBeast)
			{
				colors.Add (new Color((inners[i].x - uv2Bounds.min.x)/uv2Bounds.size.x, (inners[i].z - uv2Bounds.min.z)/uv2Bounds.size.z,0,0));
			}
		}
		
		Triangulator triang = new Triangulator(p);
		
		int startVertex = vertices.Count;
		
		vertices.AddRange(inners);
		
		// The triangulator returns indices into inners, so they are shifted past the existing
		// vertices.
		int[] tris = triang.Triangulate();
		
		for (int i = 0; i < tris.Length; i++)
		{
			tris[i] += startVertex;
		}
	
		triangles.AddRange(tris);
	}
}
