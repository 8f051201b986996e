using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Curves joined end to end into one Curve; each part takes a share of time 0..1 in proportion to its
/// length, so time is spread evenly over the parts.
/// </summary>
public class CompoundedCurve : Curve {
	
	private List<Curve> curves;
	
	/// <summary>
	/// Distance from the start to the start of each part.
	/// </summary>
	private float[] starts;
	private float len;
	
	public CompoundedCurve(List<Curve> parts) {
		curves = parts;
		Measure();
	}
	
	public float length {
		get{ return len; }
	}
	
	public Vector3 Evaluate(float time) {
		float local;
		return curves[Find(time, out local)].Evaluate(local);
	}
	
	public Vector3 Derivative(float time) {
		float local;
		int i = Find(time, out local);
		return curves[i].Derivative(local) * (len / curves[i].length);
	}
	
	public float Reparameterize(float s, int iterations) {
		float local;
		int i = Find(s, out local);
		return ToTime(i, curves[i].Reparameterize(local, iterations));
	}
	
	public Vector3 ClosestPointOnCurve(Vector3 v, int iterations, out float time) {
		return Closest(v, iterations, false, out time);
	}
	
	public Vector3 ClosestPointOnCurveBinary(Vector3 v, int iterations, out float time) {
		return Closest(v, iterations, true, out time);
	}
	
	/// <summary>
	/// Moves over the part holding currentTime and carries what is left of distance on to the parts
	/// after it (or before it, for a negative distance).
	/// </summary>
	public Vector3 MoveOverCurve(float currentTime, ref float distance, int iterations, out float time) {
		float local;
		int i = Find(currentTime, out local);
		Vector3 point = curves[i].MoveOverCurve(local, ref distance, iterations, out local);
		while ((distance > 0 && i < curves.Count - 1) || (distance < 0 && i > 0)) {
			i += (distance > 0) ? 1 : -1;
			point = curves[i].MoveOverCurve((distance > 0) ? 0 : 1, ref distance, iterations, out local);
		}
		time = ToTime(i, local);
		return point;
	}
	
	public Bounds Boundingbox(int iterations) {
		Bounds box = Utils.GetEmptyBox();
		foreach (Curve c in curves)
			box.Encapsulate(c.Boundingbox(iterations));
		return box;
	}
	
	public Curve Flipped() {
		List<Curve> flipped = new List<Curve>();
		for (int i = curves.Count - 1; i >= 0; i--)
			flipped.Add(curves[i].Flipped());
		return new CompoundedCurve(flipped);
	}
	
	public void DrawGizmos(int density) {
		foreach (Curve c in curves)
			c.DrawGizmos(density);
	}
	
	/// <summary>
	/// Beziers whose control points lie within tolerance of the line between their ends become Lines.
	/// </summary>
	public void ReplaceStraightBeziersByLines(float tolerance) {
		for (int i = 0; i < curves.Count; i++) {
			Bezier b = curves[i] as Bezier;
			float t;
			if (b != null
			    && (Line.ClosestPointOnLineSegment(b.controlPoint1, b.origin, b.destination, out t) - b.controlPoint1).magnitude < tolerance
			    && (Line.ClosestPointOnLineSegment(b.controlPoint2, b.origin, b.destination, out t) - b.controlPoint2).magnitude < tolerance)
				curves[i] = new Line(b.origin, b.destination);
		}
		Measure();
	}
	
	private void Measure() {
		starts = new float[curves.Count];
		len = 0;
		for (int i = 0; i < curves.Count; i++) {
			starts[i] = len;
			len += curves[i].length;
		}
	}
	
	/// <summary>
	/// The part that time falls in and the part's own time there; times outside 0..1 run on past the
	/// first or last part.
	/// </summary>
	private int Find(float time, out float local) {
		float distance = time * len;
		int i = 0;
		while (i < curves.Count - 1 && distance > starts[i + 1])
			i++;
		local = (distance - starts[i]) / curves[i].length;
		return i;
	}
	
	private float ToTime(int i, float local) {
		return (starts[i] + local * curves[i].length) / len;
	}
	
	private Vector3 Closest(Vector3 v, int iterations, bool binary, out float time) {
		Vector3 closest = Vector3.zero;
		float minimum = Mathf.Infinity;
		time = 0;
		for (int i = 0; i < curves.Count; i++) {
			float t;
			Vector3 p = binary ? curves[i].ClosestPointOnCurveBinary(v, iterations, out t) : curves[i].ClosestPointOnCurve(v, iterations, out t);
			if ((p - v).sqrMagnitude < minimum) {
				minimum = (p - v).sqrMagnitude;
				closest = p;
				time = ToTime(i, Mathf.Clamp01(t));
			}
		}
		return closest;
	}
}
