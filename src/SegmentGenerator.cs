using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds one kind of mesh for a segment, one SubMesh per profile of the road's definition; the SubMeshes
/// are kept, so regenerating reuses their output objects. Subclasses lay out the strips.
/// </summary>
public class SegmentGenerator
{
	protected MeshSegment target;
	protected MeshDefinition definition;
	protected List<SubMesh> subMeshes = new List<SubMesh>();
	protected GameObject targetObject;
	protected MeshType type;
	
	/// <summary>
	/// A segment between two points gets one run of strips; a junction of more gets split halves.
	/// </summary>
	public void Generate(MeshSegment segment, MeshType meshType)
	{
		target = segment;
		targetObject = segment.gameObject;
		type = meshType;
		
		Road road = segment.road;
		definition = road.definition;
		if (subMeshes.Count == 0)
			foreach (ProfileSubMesh p in definition.profiles)
				subMeshes.Add(new SubMesh(p, road.raycast, road.surfaceLayers, road.smoothingAngle, road.uv2Type, road.classicUV2Reference));
		
		if (target.connections.Count > 2)
			Split();
		else
			Curve();
	}
	
	protected virtual void Curve()
	{
	}
	
	protected virtual void Split()
	{
	}
}
