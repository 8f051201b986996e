using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A piece of road between its connection points. Its curves run from each connection to the next,
/// shaped by the points' controls, and its meshes are built as children of its object.
/// </summary>
public class MeshSegment : MonoBehaviour
{
	public Road road;
	
	public List<ConnectionPoint> connections = new List<ConnectionPoint>();
	
	/// <summary>
	/// Strips along the segment.
	/// </summary>
	public int segments = 8;
	
	private SegmentGenerator graphics = new StraightSegmentGenerator();
	private SegmentGenerator colliders = new StraightSegmentGenerator();
	
	/// <summary>
	/// The curve from connection i to the next one, the last wrapping to the first.
	/// </summary>
	public Curve GetCurve(int i)
	{
		ConnectionPoint a = connections[i];
		ConnectionPoint b = connections[(i + 1) % connections.Count];
		return new Bezier(a.position, a.GetControlFor(this), b.GetControlFor(this), b.position);
	}
	
	/// <summary>
	/// The curve between two neighbouring connections, running whichever way the segment holds it.
	/// </summary>
	public Curve GetCurve(ConnectionPoint a, ConnectionPoint b)
	{
		int i = connections.IndexOf(a);
		return GetCurve((connections[(i + 1) % connections.Count] == b) ? i : connections.IndexOf(b));
	}
	
	public void Regenerate()
	{
		graphics.Generate(this, MeshType.graphic);
		if (road.colliderType == ColliderType.meshCollider)
			colliders.Generate(this, MeshType.collider);
	}
	
	public void DrawCurveGizmos()
	{
		for (int i = 0; i < connections.Count; i++)
			GetCurve(i).DrawGizmos(segments);
	}
}
