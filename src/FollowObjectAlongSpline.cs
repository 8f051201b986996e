/*
 * Each frame, moves this object to the point on the curve that is closest to the followed
 * transform.
 */
using UnityEngine;

public class FollowObjectAlongSpline : MonoBehaviour {

	public CurveObject curve;
	public Transform transformToFollow;
	private Transform trans;
	
	void Start() {
		trans = transform;
	}
	void Update () {
		// The call needs an out argument; its value is not used.
		float unused = 0;
		
		Vector3 point = curve.curve.ClosestPointOnCurveBinary(transformToFollow.position, 200, out unused);
		
		trans.position = point;
	}
}
