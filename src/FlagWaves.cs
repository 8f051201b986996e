/*
 * Builds a width by height grid of quads over the unit square and adds its own MeshFilter and
 * MeshRenderer. Each frame it sets every vertex's z from a sine wave along x multiplied by a
 * cosine wave along y. Each quad has its own four vertices, but z depends only on position, so
 * corners that touch move together.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlagWaves : MonoBehaviour {
	
	public Material mat;
	
	public int width = 40;
	public int height = 40;
	
	public float zFraction = 0.2f;
	
	public float xComponentMultiplier = 3;
	public float xTimeMultiplier = 5;
	public float xFixation;
	public float xContribution = 1f;
	
	public float yComponentMultiplier = 1;
	public float yTimeMultiplier = 1;
	public float yFixation = 1;
	public float yContribution = 0.3f;
	
	Vector3[] vertices;
	Mesh mesh;

	void Start () {
		MeshFilter fil = gameObject.AddComponent<MeshFilter>();
		BuildMesh(fil);
		
		MeshRenderer ren = gameObject.AddComponent<MeshRenderer>();
		ren.material = mat;
	}
 
	//Creates quad at (x,y)
	void AddQuad(int x, int y, List<Vector3> vertices, List<Vector2> uvs, List<int> triangles) {
		// Each quad appends four vertices, so its triangle indices are offset by the count before
		// it.
		int startIndex = vertices.Count;
 
		Rect tile = GetTileRect(x, y);
 
		vertices.Add(new Vector3(tile.xMin, tile.yMin));
		vertices.Add(new Vector3(tile.xMin, tile.yMax));
		vertices.Add(new Vector3(tile.xMax, tile.yMax));
		vertices.Add(new Vector3(tile.xMax, tile.yMin));
 
		uvs.Add(new Vector2(tile.xMin, tile.yMin));
		uvs.Add(new Vector2(tile.xMin, tile.yMax));
		uvs.Add(new Vector2(tile.xMax, tile.yMax));
		uvs.Add(new Vector2(tile.xMax, tile.yMin));
 
		// The quad is split along its diagonal from corner 0 to corner 2 into triangles 0-1-2 and
		// 0-2-3.
		triangles.Add(startIndex + 0);
		triangles.Add(startIndex + 1);
		triangles.Add(startIndex + 2);
 
		triangles.Add(startIndex + 0);
		triangles.Add(startIndex + 2);
		triangles.Add(startIndex + 3);
	}
 
	//rect in uv corrdinates [0..1]
	public Rect GetTileRect(int x, int y) {
		// Example: with width 40, x = 3 spans 0.075 to 0.1. Vertex positions equal their UVs, so
		// the flag covers 0 to 1 in local x and y.
		float width1 = (float)x / this.width;
		float width2 = (float)(x + 1) / this.width;
		float height1 = (float)y / this.height;
		float height2 = (float)(y + 1 )/ this.height;
 
		return Rect.MinMaxRect(width1, height1, width2, height2);
	}
 
	public void BuildMesh(MeshFilter f) {
 
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		List<int> triangles = new List<int>();
 
		//Fill the lists
		for(int x = 0; x < this.width; x++) {
			for(int y = 0; y < this.height; y++) {
				AddQuad(x, y, vertices, uvs, triangles);
			}
		}
 
		//create and assign mesh
		mesh = new Mesh();
		
		this.vertices = vertices.ToArray();
		mesh.vertices = this.vertices;
		mesh.uv = uvs.ToArray();
		mesh.triangles = triangles.ToArray();
 
		//cleanup
		mesh.Optimize();
		// Optimize may reorder vertices, so the array is read back from the mesh; the writes in
		// Update then line up with the mesh.
		this.vertices = mesh.vertices;
		mesh.RecalculateBounds();
 
		//assign to mesh
		f.sharedMesh = this.mesh;
	}
	
	float FormulaX(float x, float t) {
		// The amplitude grows with x but never drops below xFixation. With xFixation at 0, the
		// edge at x = 0 gets 0 and stays flat.
		return Mathf.Sin(x * xComponentMultiplier + t * xTimeMultiplier) * Mathf.Max(x, xFixation) * xContribution;
	}
	
	float FormulaY(float y, float t) {
		// With y between 0 and 1 and yFixation at 1, the Max factor stays 1, so only the cosine
		// and yContribution shape y.
		return Mathf.Cos(y * yComponentMultiplier + t * yTimeMultiplier) * Mathf.Max(y, yFixation) * yContribution;
	}
	
	float GetZ(Vector3 point) {
		return FormulaX(point.x, Time.time) * FormulaY(point.y, Time.time);
	}
	
	
	void Update () {
		for (int i = 0; i < vertices.Length; i++) {
			// z is recomputed from x, y and time each frame, not added to the previous value.
			vertices[i].z = GetZ(vertices[i]) * zFraction;
		}
		// The modified array has to be assigned back for the mesh to change.
		mesh.vertices = vertices;
	}
}
