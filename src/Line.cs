/*
 * A straight segment used as a Curve, where time runs linearly from 0 at origin to 1 at
 * destination. The length is computed once in the constructor and used for the closest-point math
 * and for distance stepping. Closest-point queries project onto the segment and clamp the point.
 * MoveOverCurve hands back any distance left past an end, so a caller can carry it onto the next
 * curve.
 */
using UnityEngine;

public class Line : Curve {

	//	Members
	public Vector3 origin;
	public Vector3 destination;
	
	/// <summary>
	/// Set only in the constructor, so assigning origin or destination later leaves length at its
	/// old value.
	/// </summary>
	private float len;
	
	//	Constructor
	public Line(Vector3 org, Vector3 dest) {
		origin = org;
		destination = dest;
		len	= (dest - org).magnitude;
	}
	
	//	Properties
	public float length {
		get{ return len; }
	}
	
	//	Interface
	public Vector3 Evaluate(float time) {
		// Time is not clamped here, so values outside 0 to 1 extrapolate past the endpoints; 0.5
		// gives the midpoint.
		return ( origin + (destination - origin) * time );
	}
	
	public Vector3 Derivative(float time) {
		return destination - origin;
	}
	
	/// <summary>
	/// A line is already parameterized by arc length, so the input time is returned as it is.
	/// </summary>
	public float Reparameterize(float s, int iterations) {
		return s;
	}
	
	public Vector3 ClosestPointOnCurve(Vector3 v, int iterations, out float time) {
		// Projects v onto the direction and divides by the squared length. For origin (0,0,0),
		// destination (10,0,0) and v (4,3,0), time is 40 / 100 = 0.4. Only the returned point is
		// clamped; time keeps its unclamped value.
		time = - Vector3.Dot(origin - v, destination - origin) / (length * length);
		return origin + (destination - origin) * Mathf.Clamp01(time);
	}
	
	public Vector3 ClosestPointOnCurveBinary(Vector3 v, int iterations, out float time) {
		return ClosestPointOnCurve(v, iterations, out time);
	}
	
	public Vector3 MoveOverCurve(float currentTime, ref float distance, int iterations, out float time) {
		
		// Converts distance into a change of time and keeps the overrun. For length 10,
		// currentTime 0.8 and distance 5, the move is 0.5, the time clamps to 1, the overrun is
		// 0.3 and distance comes back as 3. A negative distance clamps at 0 and leaves a negative
		// remainder.
		float timeDistance 	= distance / length;
		float clampedTime	= Mathf.Clamp01(currentTime + timeDistance);
		float timeOverrun	= currentTime + timeDistance - clampedTime;
		
		distance	= timeOverrun * length;
		time 		= clampedTime;
		
		return Evaluate(clampedTime);
		
	}
	
	public Bounds Boundingbox(int iterations) {
		Bounds box = Utils.GetEmptyBox();
		box.Encapsulate(origin);
		box.Encapsulate(destination);
		return box;
	}
	
	public void DrawGizmos(int density) {
		Gizmos.color = new Color(0.0f, 0.7f, 0.0f, 1.0f);
		Gizmos.DrawLine(origin, destination);
	}
	
	public Curve Flipped() {
		return new Line(destination, origin);	
	}
	
	//	Static
	public static Vector3 ClosestPointOnLineSegment(Vector3 v, Vector3 origin, Vector3 destination, out float time) {
		// Same projection as ClosestPointOnCurve, but it works on any two points and computes the
		// squared length directly.
		float lenSqr = (origin - destination).sqrMagnitude;
		time = - Vector3.Dot(origin - v, destination - origin) / lenSqr;
		return origin + (destination - origin) * Mathf.Clamp01(time);	
	}
	
}
