using UnityEngine;

/// <summary>
/// A point in world space that a <see cref="CurveObject"/>'s curve passes through.
/// </summary>
[System.Serializable]
public class CurveControlPoint {
	public Vector3 position;
}
