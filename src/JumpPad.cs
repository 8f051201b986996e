/*
 * Launches any object with a Rigidbody that enters the trigger onto a ballistic arc toward a
 * landing point kept as an offset from the pad, then raises onTriggered. CalculateVelocity serves
 * both the launch and the editor gizmo, which steps along the same arc to preview it.
 */
using UnityEngine;

public class JumpPad : MonoBehaviour {
	Transform _trans;
	BoxCollider _boxCollider;

	public EventInfo onTriggered = new EventInfo();

	[HideInInspector]
	public Vector3 landZoneOffset = new Vector3(0, 0, 5);
	public float forwardSpeed = 10f;
	public Color gizmoColor = Color.white;

	public Transform trans{
		get{
			if (_trans == null)
				_trans = transform;
			
			return _trans;
		}
	}

	public BoxCollider boxCollider{
		get{
			if (_boxCollider == null)
				_boxCollider = GetComponent<BoxCollider>();
			
			return _boxCollider;
		}
	}

	public Vector3 position{
		get{
			return trans.position;
		}
	}

	/// <summary>
	/// The landing point is stored as an offset, so it moves with the pad; the setter turns a world
	/// point back into that offset.
	/// </summary>
	public Vector3 landZone{
		get{
			return position + landZoneOffset;
		}
		set{
			landZoneOffset = value - position;
		}
	}

	void OnTriggerEnter(Collider target){
		var rigidbody = target.GetComponentInChildren<Rigidbody>();

		if (rigidbody == null)
			return;

		target.transform.position += Vector3.up * 0.5f;
		rigidbody.velocity = CalculateVelocity();
		onTriggered.Invoke();
	}

	Vector3 CalculateVelocity(){
		var dif = landZone - position;
		var distToGoal = dif.magnitude;
		
		var forward = dif / distToGoal;
		
		var horVel = forward * forwardSpeed;
		var timeToGoal = distToGoal / forwardSpeed;
		// Horizontal speed is fixed, so flight time is distance over forwardSpeed, and an upward
		// speed of -g·t/2 brings the body back to launch height after that time. With offset
		// (0,0,5), speed 10 and gravity -9.81, t is 0.5 and the velocity is about (0, 2.45, 10).
		var verOffset = Physics.gravity.y * timeToGoal / 2;
		
		return horVel - (Vector3.up * verOffset);
	}

	void OnDrawGizmos(){
		Gizmos.color = gizmoColor;

		var vel = CalculateVelocity();
		var pos = position;

		float distToGoal = (landZone - position).magnitude;
		float timeToGoal = distToGoal / forwardSpeed;

		const float segmentDist = 15;
		float segmentTime = timeToGoal / (distToGoal * segmentDist);
		int drawSegment = 30;
		
		int drawn = drawSegment;
		
		// Velocity is updated before position on each step, and because drawn starts at 30, an
		// arrow appears every 30 steps.
		for (var i = timeToGoal; i > segmentTime; i -= segmentTime){
			drawn++;
			if (drawn % drawSegment == 0){
				DrawArrow(pos, vel);
			}
			
			vel += Physics.gravity * segmentTime;
			pos += vel * segmentTime;
		}

		Gizmos.color = Color.red;
		Gizmos.DrawSphere(landZone, 0.3f);
	}

	void DrawArrow(Vector3 pos, Vector3 dir)
	{
		GizmosUtils.DrawArrow(pos, dir, Vector3.up, 1f);
	}
}
