using UnityEngine;

/// <summary>
/// A node of the road joining at most two segments. The curve leaves toward segmentA along control and
/// toward segmentB along the mirrored control, so the road runs smoothly through the point.
/// </summary>
public class ConnectionPoint : MonoBehaviour
{
	public MeshSegment segmentA;
	public MeshSegment segmentB;
	
	public Vector3 control;
	
	public Vector3 position
	{
		get { return transform.position; }
	}
	
	public Vector3 GetControlFor(MeshSegment m)
	{
		return (m == segmentA) ? position + control : position - control;
	}
	
	/// <summary>
	/// Destroys the point and the segments it joins at once, so the road sees them gone straight away.
	/// </summary>
	public void Delete()
	{
		if (segmentA)
			DestroyImmediate(segmentA.gameObject);
		if (segmentB)
			DestroyImmediate(segmentB.gameObject);
		DestroyImmediate(gameObject);
	}
	
	public void DrawInGizmo()
	{
		Gizmos.DrawLine(position, position - control);
	}
	
	public void DrawOutGizmo()
	{
		Gizmos.DrawLine(position, position + control);
	}
}
