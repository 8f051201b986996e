using UnityEngine;

public static class GizmosUtils {
	/// <summary>
	/// A line from pos along dir with a two-line head, the head opening in the plane of up.
	/// </summary>
	public static void DrawArrow(Vector3 pos, Vector3 dir, Vector3 up, float size) {
		Vector3 tip = pos + dir.normalized * size;
		Vector3 side = Vector3.Cross(up, dir).normalized * size * 0.25f;
		Vector3 back = -dir.normalized * size * 0.25f;
		Gizmos.DrawLine(pos, tip);
		Gizmos.DrawLine(tip, tip + back + side);
		Gizmos.DrawLine(tip, tip + back - side);
	}
}
