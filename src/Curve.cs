/*
 * Contract for a parametric curve: evaluate and differentiate it at a time, reparameterize it,
 * step along it by distance, find closest points, bound it, flip it and draw it.
 */
using UnityEngine;

public interface Curve {
	
	float length { get; }
	
	Vector3 Evaluate(float time);
	Vector3 Derivative(float time);
	float Reparameterize(float time, int iterations);
	
	Vector3 MoveOverCurve(float currentTime, ref float distance, int iterations, out float time);
	Vector3 ClosestPointOnCurve(Vector3 v, int iterations, out float time);
	Vector3 ClosestPointOnCurveBinary(Vector3 v, int iterations, out float time);
		
	Bounds Boundingbox(int iterations);
	
	Curve Flipped();
	
	void DrawGizmos(int density);
	
}
