using UnityEngine;
using System.Collections;

public class CameraFollowPlayer : TargetedCameraScript
{
	public enum State
	{
		FollowPlayer,
		SlerpTo
	}
	
	public float distance = 5f;
	public float highSpeedDistance = 10f;
	public float height = 2f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	public float sideOffset = 0f;
	
	[HideInInspector]
	public float distanceFactor;
	
	public Vector3 lookOffset = Vector3.up;
	
	Vector3 prevOffset;
	Vector3 prevVelocity;
	
	float lookAtDampFactor = 5f;
	float lookatDamping = 0.1f;
	
	VelocityTracker velocityTracker;
	public State state;
	
	IEnumerator Start()
	{
		// Waits for additive scenes so the Player tag can be found.
		yield return AdditiveSceneLoader.WaitForLoading();
		prevOffset = lookOffset;
		distanceFactor = 0f;
		if(target == null)
			target = GameObject.FindGameObjectWithTag("Player").transform;
		if(target != null)
			prevVelocity = target.forward;
		velocityTracker = new VelocityTracker(target);
	}
	
	Vector3 LookAtOffset()
	{
		Vector3 offset = velocityTracker.velocity;
		
		// When velocity diverges more than 35 degrees from facing, such as in a slide, the
		// velocity offset is discarded and damping is slower.
		if(Vector3.Angle(offset, target.forward) > 35f)
		{
			offset = Vector3.zero;
			lookatDamping = lookAtDampFactor;
		}
		else
		{
			lookatDamping = lookAtDampFactor * 2f;
		}
		
		prevOffset = Vector3.Lerp(prevOffset, lookOffset + offset, Time.deltaTime * lookatDamping);
		
		return prevOffset;
	}
	
	public override void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 forward)
	{
		// Builds the tracker if Start has not yet, and rebuilds it when the target changes, so
		// velocity is never taken from the old car.
		if(target && (velocityTracker == null || target != velocityTracker.target))
		{
			velocityTracker = new VelocityTracker(target);
		}
		if(!target)
			return;
		
		Vector3 _velocity = velocityTracker.velocity;
		// Below 2 units/s velocity direction is noisy, so the last one is kept.
		if(_velocity.magnitude < 2f)
			_velocity = prevVelocity;
		
		float currDistance = distance;

		// Calculate the current rotation angles
		Vector3 fw = Vector3.Slerp(Utils.FlattenY(forward), Utils.FlattenY(_velocity), rotationDamping * Time.deltaTime);
		fw = fw.normalized;

		pos = target.position - ((fw * currDistance));
		pos += Vector3.up * height;
		
		RaycastHit hit;

		// Raycast down to look for the ground
		if(Physics.Raycast(pos + Vector3.up * 10f, Vector3.down, out hit, 13f, Utils.GetLayer("Surface") | Utils.GetLayer("Road")))
		{
			pos = hit.point + Vector3.up * 3f;
		}

		// Raycast the camera's ground vector to see if something is between it and the car
		if(Physics.Linecast(target.position + Vector3.up, pos, out hit, Utils.GetLayer("Surface") | Utils.GetLayer("Road")))
		{
			pos = hit.point;
		}
		
		forward = ((target.position + LookAtOffset())) - (pos);
		
		prevVelocity = _velocity;
	}
}
