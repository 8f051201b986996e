using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One material's part of the road's cross-section, with the tag and layer its collider gets.
/// </summary>
[System.Serializable]
public class ProfileSubMesh
{
	public Material material;
	public Material materialAlternative;
	
	public string tag = "Untagged";
	public int layer;
	
	public float texturePerMeter = 0.1f;
	
	/// <summary>
	/// From the left edge to the right edge.
	/// </summary>
	public List<ProfilePoint> points = new List<ProfilePoint>();
	
	/// <summary>
	/// The points from the left edge up to the split point in the middle.
	/// </summary>
	public List<ProfilePoint> leftHalf
	{
		get { return points.FindAll(p => p.position.x <= 0); }
	}
}
