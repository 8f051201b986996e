using UnityEngine;

public static class Math {
	/// <summary>
	/// The smallest rect holding both.
	/// </summary>
	public static Rect Merge(Rect a, Rect b) {
		return Rect.MinMaxRect(Mathf.Min(a.xMin, b.xMin), Mathf.Min(a.yMin, b.yMin), Mathf.Max(a.xMax, b.xMax), Mathf.Max(a.yMax, b.yMax));
	}
}
