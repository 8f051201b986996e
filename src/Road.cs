/*
 * Stores a road as connection points joined by mesh segments, and turns that network into curves,
 * regenerated meshes and editor gizmos. Order rebuilds the points list as a walk along connected
 * segments. GetSingleCurve, GetCompoundedCurve and Regenerate each call Order before they read the
 * network. GetSingleCurve starts at the point nearest a position and uses the backtracking
 * FindCircuit search to collect a loop of curves joined end to start.
 */
using UnityEngine;
using System.Collections.Generic;

public class Road : MonoBehaviour {
	public float  gizmoSize = 2;
	
	[HideInInspector] public bool  showTerrainDebug;
	[HideInInspector] public bool  showRoadDebug;
	[HideInInspector] public bool  flip;
	
	[HideInInspector] public ColliderType colliderType;
	
	[HideInInspector] public ConnectionPoint   activePoint = null;
	
	[HideInInspector] public List<Vector3> debugTris = new List<Vector3>();
	
	public LayerMask _surfaceLayers = 0;
	
	/// <summary>
	/// When the stored mask is zero, reading it replaces it with Utils.GetLayer("Surface"), so a
	/// mask set to nothing comes back as that default on the next read.
	/// </summary>
	public LayerMask surfaceLayers {
		get
		{
			if ((int)_surfaceLayers == 0)
				_surfaceLayers = Utils.GetLayer("Surface");
			return _surfaceLayers;
		}
		set
		{
			_surfaceLayers = value;
		}
	}
	
	[HideInInspector]
	public  float  smoothingAngle = 0.1f;
	
	[HideInInspector]
	public  bool   raycast = true;
	
	[HideInInspector]
	public  float  boxColliderWidth = 4.0f;
	[HideInInspector]
	public  float  boxColliderHeight = 80.0f;
	
	public UV2Type uv2Type;
	
	[HideInInspector]
	public GameObject classicUV2Reference = null;
	
	[HideInInspector]
	public MeshDefinition definition = new MeshDefinition();
	
	[HideInInspector]
	public List<MeshSegment> segments = new List<MeshSegment>();
	
	[HideInInspector]
	public List<ConnectionPoint>    points = new List<ConnectionPoint>();
	
	/// <summary>
	/// Finds or creates a child with this name under the road, so the result is never null.
	/// </summary>
	public Transform GetDumpObject(string name)
	{
		Transform dump = transform.Find(name);
		if (dump == null)
		{
			GameObject obj = new GameObject(name);
			dump = obj.transform;
			dump.parent = transform;
		}
		return dump;
	}
	
	public void Clear()
	{
		Transform t = GetDumpObject("__RoadInternal");
		DestroyImmediate(t.gameObject);
		
		segments.Clear();
		points.Clear();
		
		activePoint = null;
	}
	
	/// <summary>
	/// Adds each connection of m that is not in visited; a null segment adds nothing, and addTo is
	/// not checked for duplicates.
	/// </summary>
	private void Investigate(MeshSegment m, List<ConnectionPoint> visited, List<ConnectionPoint> addTo)
	{
		if (m != null)
			foreach (ConnectionPoint p in m.connections)
			if (!visited.Contains(p))
			addTo.Add(p);
	}
	
	/// <summary>
	/// Returns the index of the first point that lacks a segment on either side, which is an open
	/// end to start a walk from. Returns 0 when every point has both segments, as on a closed loop.
	/// </summary>
	private int FindLowestConnect()
	{
		for (int i = 0; i < points.Count; i++)
		{
			if (points[i].segmentA == null || points[i].segmentB == null)
			{
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Returns the first curve of the segment that holds both a and b, oriented from a to b. When b
	/// comes first in that segment, the Bezier is rebuilt with its ends and control points
	/// reversed. Returns null if no segment holds both points.
	/// </summary>
	Curve GetSegmentCurve(ConnectionPoint a, ConnectionPoint b)
	{
		foreach (MeshSegment m in segments)
		{
			int idxA = m.connections.IndexOf(a);
			int idxB = m.connections.IndexOf(b);
			if (idxA >= 0 && idxB >= 0)
			{
				if (idxA < idxB)
				{
					return m.GetCurve (0);
				}
				else
				{
					Bezier bz = (Bezier)m.GetCurve(0);
					return new Bezier(bz.destination, bz.controlPoint2, bz.controlPoint1, bz.origin);
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Depth-first search for a loop back to start, with the last entry of visited as the current
	/// point. The first call treats the next index in ms as forward; later calls let left choose
	/// the direction. Each step adds a curve and moves into the neighbour's other segment. A dead
	/// end removes that point and curve again, so a failed branch leaves visited and curves as they
	/// were.
	/// </summary>
	bool FindCircuit(MeshSegment ms, ConnectionPoint start, List<ConnectionPoint> visited, List<Curve> curves, bool left, bool first)
	{
		if (ms == null)
			return false;
		
		ConnectionPoint p = visited[visited.Count-1];
		int idx = ms.connections.IndexOf(p);
		ConnectionPoint forward = ms.connections[Utils.Cycle((left || first) ? idx + 1 : idx - 1, ms.connections.Count)];
		ConnectionPoint backward = ms.connections[Utils.Cycle((left || first) ? idx - 1 : idx + 1, ms.connections.Count)];
		
		// Needs more than two visited points before closing, so a segment holding only start and
		// the first step is not taken as a loop.
		if (visited.Count > 2)
			if ((forward == start) || backward == start)
		{
			Curve curveSegment = ms.GetCurve(p, start);
			// The curve is flipped when it does not begin at p, so consecutive curves join end to
			// start.
			if (!Utils.ApproximatelyEqual(p.position, curveSegment.Evaluate(0)))
				curveSegment = curveSegment.Flipped();
			
			curves.Add(curveSegment);
			return true;
		}
		
		if (!visited.Contains (forward))
		{
			visited.Add(forward);
			Curve curveSegment = ms.GetCurve(p, forward);
			if (!Utils.ApproximatelyEqual(p.position, curveSegment.Evaluate(0)))
				curveSegment = curveSegment.Flipped();
			
			curves.Add (curveSegment);
			
			// The search moves into whichever of the point's two segments is not ms; this is null
			// at an open end.
			MeshSegment next = (ms == forward.segmentA) ? forward.segmentB : forward.segmentA;
			
			if (FindCircuit(next, start, visited, curves, left, false))
			{
				return true;
			}
			else
			{
				visited.Remove(forward);
				curves.Remove (curveSegment);
			}
		}
		if (!visited.Contains (backward))
		{
			visited.Add (backward);
			Curve curveSegment = ms.GetCurve(p, backward);
			if (!Utils.ApproximatelyEqual(p.position, curveSegment.Evaluate(0)))
				curveSegment = curveSegment.Flipped();
			
			curves.Add (curveSegment);
			
			MeshSegment next = (ms == backward.segmentA) ? backward.segmentB : backward.segmentA;
			
			if (FindCircuit(next, start, visited, curves, left, false))
			{
				return true;
			}
			else
			{
				visited.Remove(backward);
				curves.Remove (curveSegment);
			}
		} 
		return false;
	}
	
	/// <summary>
	/// Assumes points is non-empty, since nearest stays null otherwise. Comparing squared distances
	/// finds the nearest point without a square root.
	/// </summary>
	public List<Curve> GetSingleCurve(Vector3 point, bool left)
	{
		Order();
		
		List<Curve> curves = new List<Curve>();
		
		ConnectionPoint nearest = null;
		float minimum = Mathf.Infinity;
		
		foreach(ConnectionPoint p in points)
		{
			float sqr = (point - p.position).sqrMagnitude;
			if (sqr < minimum)
			{
				minimum = sqr;
				nearest = p;
			}
		}
		
		// Searches from segmentA, or from segmentB when A is missing. If no loop is found, curves
		// stays empty.
		FindCircuit(nearest.segmentA ?? nearest.segmentB, nearest, new List<ConnectionPoint>(new ConnectionPoint[] {nearest}), curves, left, true);
		// Reverses the list and flips each curve, so the reversed loop still joins end to start.
		if(trackDirection)
		{
			curves.Reverse();
			for(int i = 0; i < curves.Count; i++)
			{
				curves[i] = curves[i].Flipped();
			}
		}
		return curves;
	}
	
	public List<Curve> GetCurveExtremes(Vector3 point)
	{
		List<Curve> extremes = new List<Curve>();
		
		// The first entry uses left false and the second left true.
		extremes.Add(new CompoundedCurve(GetSingleCurve(point, false)));
		extremes.Add(new CompoundedCurve(GetSingleCurve(point, true)));
		
		return extremes;
	}
	
	/// <summary>
	/// Returns one curve per connection of each segment, in segment order, with no orientation
	/// applied.
	/// </summary>
	public List<Curve> GetAllCurves()
	{
		List<Curve> curves = new List<Curve>();
		
		foreach (MeshSegment m in segments)
		{
			for (int i = 0; i < m.connections.Count; i++)
			{
				curves.Add(m.GetCurve(i));
			}
		}
		
		return curves;
	}
	
	public CompoundedCurve GetCompoundedCurve()
	{
		Order ();
		List<Curve> curves = GetAllCurves ();
		
		// Flips every curve before joining them, then replaces near-straight Beziers with lines
		// using a tolerance of 0.01.
		for(int i = 0; i < curves.Count; i++)
		{
			curves[i] = curves[i].Flipped();
		}
		
		CompoundedCurve c = new CompoundedCurve(curves);
		c.ReplaceStraightBeziersByLines (0.01f);
		return c;
	}
	
	/// <summary>
	/// Rebuilds points in walk order, starting at an open end. At each point it steps to an
	/// unvisited connection of that point's segments, taking the last one found and pushing the
	/// rest onto skipped. At a dead end it resumes from the newest skipped point; if none remain,
	/// it restarts at another open end. For a chain P0-P1-P2 listed in that order, the result stays
	/// P0, P1, P2.
	/// </summary>
	private void Order()
	{
		if (points.Count == 0)
			return;
		
		List<ConnectionPoint> orderedPoints = new List<ConnectionPoint>(points.Count);
		
		List<ConnectionPoint> skipped = new List<ConnectionPoint>();
		List<ConnectionPoint> shiny = new List<ConnectionPoint>();
		int idx = FindLowestConnect();
		orderedPoints.Add(points[idx]);
		points.RemoveAt(idx);
		
		while (points.Count > 0)
		{
			shiny.Clear();
			ConnectionPoint current = orderedPoints[orderedPoints.Count - 1];
			Investigate(current.segmentA, orderedPoints, shiny);
			Investigate(current.segmentB, orderedPoints, shiny);
			
			if (shiny.Count > 0)
			{
				orderedPoints.Add(shiny[shiny.Count - 1]);
				points.Remove(shiny[shiny.Count - 1]);
				shiny.RemoveAt(shiny.Count - 1);
				
				skipped.AddRange(shiny);
			}
			else if (skipped.Count > 0)
			{
				// A skipped point may already have been placed through another branch. In that
				// case it only leaves the stack.
				if (!orderedPoints.Contains(skipped[skipped.Count - 1]))
					orderedPoints.Add(skipped[skipped.Count - 1]);
				points.Remove(skipped[skipped.Count - 1]);
				skipped.RemoveAt(skipped.Count - 1);
			}
			else
			{
				idx = FindLowestConnect();
				orderedPoints.Add(points[idx]);
				points.RemoveAt(idx);
			}
		}
		
		// By now the loop has emptied the old list.
		points = orderedPoints;
	}
	
	public void Regenerate()
	{
		Order();
		foreach (MeshSegment seg in segments)
		{
			seg.Regenerate();
		}
	}
	
	/// <summary>
	/// Drops every segment whose implicit bool is false after p.Delete(), collecting them first
	/// because the list cannot change while it is being enumerated.
	/// </summary>
	public void DeleteNode(ConnectionPoint p)
	{
		p.Delete();
		
		if (p == activePoint)
			activePoint = null;
		
		points.Remove(p);
		
		List<MeshSegment> removedSegments = new List<MeshSegment>(2);
		foreach (MeshSegment m in segments)
		{
			if (m)
				continue;
			removedSegments.Add (m);
		}
		
		foreach (MeshSegment m in removedSegments)
		{
			segments.Remove(m);
		}
	}
	
	void OnDrawGizmosSelected()
	{
		if (showTerrainDebug)
		{
			Gizmos.color = Color.blue * 0.6f;
			// Reads debugTris in groups of six: blue lines join entries 0, 2 and 4, and red lines
			// join 1, 3 and 5. The count must be a multiple of six.
			for (int i = 0; i < debugTris.Count; i += 6)
			{
				Gizmos.color = Color.blue * 0.6f;
				Gizmos.DrawLine (debugTris[i + 0], debugTris[i + 2]);
				Gizmos.color = Color.red * 0.6f;
				Gizmos.DrawLine (debugTris[i + 1], debugTris[i + 3]);
				
				Gizmos.color = Color.blue * 0.6f;
				Gizmos.DrawLine (debugTris[i + 2], debugTris[i + 4]);
				Gizmos.color = Color.red * 0.6f;
				Gizmos.DrawLine (debugTris[i + 3], debugTris[i + 5]);
				
				Gizmos.color = Color.blue * 0.6f;
				Gizmos.DrawLine (debugTris[i + 4], debugTris[i + 0]);
				Gizmos.color = Color.red * 0.6f;
				Gizmos.DrawLine (debugTris[i + 5], debugTris[i + 1]);
			}
			
		}
		
		if (showRoadDebug)
		{
			foreach (MeshSegment m in segments)
			{
				Gizmos.color = Color.yellow;
				m.DrawCurveGizmos();
			}
			
			if(activePoint != null)
			{
				Gizmos.color = Color.blue;
				activePoint.DrawInGizmo();
				Gizmos.color = Color.green;
				activePoint.DrawOutGizmo();
			}
		}
	}
	
	public bool updateMeshWhenEditing = true;
	public bool trackDirection;
	
	public float curvaturePercentage = 0.3333f;
	public int defaultSegments = 8;
}
