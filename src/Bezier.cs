using UnityEngine;

/// <summary>
/// Cubic Bezier implementing Curve; time runs 0 at origin to 1 at destination, pulled toward the two
/// control points. Length is measured at construction.
/// </summary>
public class Bezier : Curve {

	//	Members
	public Vector3 origin;
	public Vector3 controlPoint1;
	public Vector3 controlPoint2;
	public Vector3 destination;
	
	private float len;
	
	//	Constructor
	public Bezier(Vector3 org, Vector3 control1, Vector3 control2, Vector3 dest) {
		origin = org;
		controlPoint1 = control1;
		controlPoint2 = control2;
		destination = dest;
		len = ArcLength(1);
	}
	
	//	Properties
	public float length {
		get{ return len; }
	}
	
	//	Interface
	public Vector3 Evaluate(float time) {
		float u = 1 - time;
		return origin * (u * u * u) + controlPoint1 * (3 * u * u * time) + controlPoint2 * (3 * u * time * time) + destination * (time * time * time);
	}
	
	public Vector3 Derivative(float time) {
		float u = 1 - time;
		return (controlPoint1 - origin) * (3 * u * u) + (controlPoint2 - controlPoint1) * (6 * u * time) + (destination - controlPoint2) * (3 * time * time);
	}
	
	/// <summary>
	/// The time at which the fraction s of the length is covered, found by bisection.
	/// </summary>
	public float Reparameterize(float s, int iterations) {
		float lo = 0, hi = 1;
		for (int i = 0; i < iterations; i++) {
			float mid = (lo + hi) / 2;
			if (ArcLength(mid) < s * len)
				lo = mid;
			else
				hi = mid;
		}
		return (lo + hi) / 2;
	}
	
	/// <summary>
	/// Samples the curve in iterations steps, then narrows in around the nearest sample.
	/// </summary>
	public Vector3 ClosestPointOnCurve(Vector3 v, int iterations, out float time) {
		int nearest = 0;
		float minimum = Mathf.Infinity;
		for (int i = 0; i <= iterations; i++) {
			float sqr = (Evaluate((float)i / iterations) - v).sqrMagnitude;
			if (sqr < minimum) {
				minimum = sqr;
				nearest = i;
			}
		}
		time = Narrow(v, Mathf.Max(0, nearest - 1) / (float)iterations, Mathf.Min(iterations, nearest + 1) / (float)iterations, iterations);
		return Evaluate(time);
	}
	
	/// <summary>
	/// Narrows in from the whole curve, so with more than one dip in distance it may settle on the wrong one.
	/// </summary>
	public Vector3 ClosestPointOnCurveBinary(Vector3 v, int iterations, out float time) {
		time = Narrow(v, 0, 1, iterations);
		return Evaluate(time);
	}
	
	public Vector3 MoveOverCurve(float currentTime, ref float distance, int iterations, out float time) {
		float target = ArcLength(currentTime) + distance;
		float clamped = Mathf.Clamp(target, 0, len);
		
		distance	= target - clamped;
		time		= Reparameterize(clamped / len, iterations);
		
		return Evaluate(time);
	}
	
	public Bounds Boundingbox(int iterations) {
		Bounds box = Utils.GetEmptyBox();
		for (int i = 0; i <= iterations; i++)
			box.Encapsulate(Evaluate((float)i / iterations));
		return box;
	}
	
	public void DrawGizmos(int density) {
		for (int i = 0; i < density; i++)
			Gizmos.DrawLine(Evaluate((float)i / density), Evaluate((float)(i + 1) / density));
	}
	
	public Curve Flipped() {
		return new Bezier(destination, controlPoint2, controlPoint1, origin);
	}
	
	/// <summary>
	/// Length from time 0 to time, by Simpson's rule over the speed.
	/// </summary>
	private float ArcLength(float time) {
		const int steps = 16;
		float h = time / steps;
		float sum = Derivative(0).magnitude + Derivative(time).magnitude;
		for (int i = 1; i < steps; i++)
			sum += Derivative(i * h).magnitude * ((i % 2 == 1) ? 4 : 2);
		return sum * h / 3;
	}
	
	/// <summary>
	/// Ternary search between lo and hi for the time nearest v.
	/// </summary>
	private float Narrow(Vector3 v, float lo, float hi, int iterations) {
		for (int i = 0; i < iterations; i++) {
			float a = lo + (hi - lo) / 3, b = hi - (hi - lo) / 3;
			if ((Evaluate(a) - v).sqrMagnitude < (Evaluate(b) - v).sqrMagnitude)
				hi = b;
			else
				lo = a;
		}
		return (lo + hi) / 2;
	}
}
