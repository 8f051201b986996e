using UnityEngine;

/// <summary>
/// One point of a road's cross-section: x runs from -1 at the left edge to 1 at the right edge and y is
/// the height, both scaled by the mesh size in the strip.
/// </summary>
[System.Serializable]
public class ProfilePoint
{
	public Vector2 position;
	public Vector2 normal = Vector2.up;
	public float texcoordX;
	
	/// <summary>
	/// The middle of the profile, where the halves built around a junction end.
	/// </summary>
	public bool isSplitPoint
	{
		get { return position.x == 0; }
	}
	
	/// <summary>
	/// The point in a strip at pos, dir and up being the scaled side and up vectors; with raycast it
	/// sits its height above the ground found straight under (or over) it, if any.
	/// </summary>
	public Vector3 GetProfileCoordinate(Vector3 pos, Vector3 dir, Vector3 up, bool raycast, LayerMask layer)
	{
		Vector3 point = pos + dir * position.x;
		RaycastHit hit;
		if (raycast && Physics.Raycast(point + Vector3.up * 1000, Vector3.down, out hit, 2000, layer))
			point = hit.point;
		return point + up * position.y;
	}
}
