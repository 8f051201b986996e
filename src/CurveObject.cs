using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A smooth curve through its control points, in order: one Bezier from each point to the next, leaving
/// and arriving along the direction from the point before to the point after (the ends along their one
/// neighbour), joined into one CompoundedCurve.
/// </summary>
public class CurveObject : MonoBehaviour {
	public List<CurveControlPoint> points;
	
	private Curve _curve;
	
	/// <summary>
	/// Made from the points at the first use.
	/// </summary>
	public Curve curve {
		get {
			if (_curve == null) {
				List<Curve> parts = new List<Curve>();
				for (int i = 0; i + 1 < points.Count; i++) {
					Vector3 a = points[i].position, b = points[i + 1].position;
					Vector3 before = points[Mathf.Max(i - 1, 0)].position, after = points[Mathf.Min(i + 2, points.Count - 1)].position;
					parts.Add(new Bezier(a, a + (b - before) / 6, b - (after - a) / 6, b));
				}
				_curve = new CompoundedCurve(parts);
			}
			return _curve;
		}
	}
}
