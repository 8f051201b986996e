/*
 * Walks a giraffe back and forth along movementAxis. Start turns that axis into world space and
 * centres the path on the placed position. Update moves it toward destination at walkSpeed. When
 * it arrives, the TurnAround coroutine plays the turn animation, reverses direction, rotates its
 * facing over 2 seconds and swaps destination. Walking resumes half a second later.
 * GiraffeForwardTrigger calls StopWalk and ResumeWalk to pause it with the idle animation.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animation))]
public class Giraffe: MonoBehaviour {
	public Vector3 movementAxis = new Vector3(20, 0, 0);
	public float walkSpeed = 1;
	
	private Vector3 startPosition;
	private Vector3 endPosition;
	private Vector3 moveDirection;
	
	public Animation animations;
	public AnimationProperties animProps;
	
	private bool walking = true;
	private Vector3 destination;
	public int direction = 1;
	private bool running = false;
	private bool turning;
	private Transform trans;
	
	void Start () {
		trans = transform;
		running = true;
		// Rotates the axis into world space and keeps its length. It then shifts back by half, so
		// a 20 unit axis gives a path from 10 units behind the placement to 10 units ahead.
		movementAxis = transform.TransformDirection(movementAxis).normalized * movementAxis.magnitude;
		transform.position -= movementAxis * 0.5f;
		startPosition = transform.position;
		endPosition = startPosition + movementAxis;
		destination = endPosition;
		// animation blend fix
		AnimationEntry entry = animProps.GetEntry("walk");
		// Walk animation playback is tied to walkSpeed at a factor of 0.05.
		entry.speed = walkSpeed * 0.05f;
	}
	
	public void ResumeWalk() {
		walking = true;
		animations.CrossFade("walk");
	}
	
	public void StopWalk() {
		walking = false;
		animations.CrossFade("idle");
	}
	
	void Update() {
		// While turning, movement stops, so the arrival check cannot start a second TurnAround.
		if (turning)
			return;
		
		if (!walking)
			return;
		
		moveDirection = movementAxis.normalized * direction;
		Vector3 amount = moveDirection * walkSpeed * Time.deltaTime;
		trans.position += amount;
		trans.forward = moveDirection.normalized;
		// Arrival counts once the giraffe is within one frame's step of the destination.
		if (Vector3.Distance(trans.position, destination) <= amount.magnitude) {
			StartCoroutine("TurnAround");
		}
	}
	
	IEnumerator TurnAround() {
		Vector3 oldDirection = moveDirection;
		animations.CrossFade("turn", 0.2f);
		direction *= -1;
		moveDirection = movementAxis.normalized * direction;
		turning = true;
		
		var timer = new Timer(2);
		
		while (timer) {
			yield return null;
			trans.forward = Vector3.Slerp(oldDirection, moveDirection, timer.progress);
		}
		// Swaps the target between the two path ends after each turn.
		if (destination == startPosition) {
			destination = endPosition;
		}
		else {
			destination = startPosition;
		}
		animations.CrossFade("walk", 1);
		yield return new WaitForSeconds(0.5f);
		turning = false;
	}

	void OnDrawGizmosSelected() {
		Vector3 actualAxis;
		Vector3 actualStart;

		// While playing, draws the stored path; in the editor it previews the path from the
		// current transform, using the same maths as Start.
		if (running) {
			actualAxis = movementAxis;
			actualStart = startPosition;
		}
		else {
			actualAxis = transform.TransformDirection(movementAxis).normalized * movementAxis.magnitude;
			actualStart = transform.position - actualAxis * 0.5f;
		}

		Vector3 actualEnd = actualStart + actualAxis;
		
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(actualStart, 1);
		
		Gizmos.color = Color.white;
		Gizmos.DrawLine(actualStart, actualStart + actualAxis);
		
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(actualEnd, 1);
		
		if (running) {
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(transform.position, destination);
		}
	}
}
