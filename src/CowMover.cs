/*
 * Walks the cow object in a loop through the movPos waypoints and snaps its height to the ground
 * below it. Near the end of each leg it turns toward the rotation of the waypoint it is
 * approaching. OnImpact, the default message CowObstacle sends upwards, stops the walk and turn,
 * plays the hit animation and resumes walking one second later. When the walk resumes it starts
 * from wherever the cow is and heads to the same waypoint, because currentTarget is kept.
 */
using UnityEngine;
using System.Collections;

public class CowMover : MonoBehaviour {
	
	public Transform[] movPos;
	public GameObject cow;
	public float	speed;
	public float	rotateSpeed;
	public bool easeMovement = true;
	public LayerMask	layers;
	
	private int	currentTarget;
	public int	depth;
	
	private Animation	animations;
	
	void Start() {
		animations = GetComponentInChildren<Animation>();
		StartCoroutine("Move");
	}
	
	private IEnumerator Move () {
		
		Transform cowTrans = cow.GetComponent<Transform>();
		Vector3 startPos = cowTrans.position;
		Vector3 targetPos = GetTargetPos();
		
		animations.CrossFade("walk");
		
		while (true) {
			
			// The leg's duration is distance over speed; for example, 20 units at speed 5 gives 4
			// seconds.
			Timer t = new Timer(Vector3.Distance(startPos, targetPos) / speed);
			float degrees = Quaternion.Angle(cowTrans.rotation, movPos[currentTarget].rotation);
			float rotTime = degrees/rotateSpeed;
			// This is the fraction of the leg at which the turn begins, so that the turn is
			// centred on arrival. Example: a 90 degree turn at 45 degrees per second takes 2 s; on
			// a 4 s leg, 1 - 2/2/4 = 0.75, so the turn starts at 3 s and ends 1 s into the next
			// leg.
			float rotStartPercentage = 1f - rotTime / 2 / t.duration;
			
			bool rotated = false;
			
			while (t) {
				float time = (easeMovement) ? Mathf.SmoothStep(0f,1f,t.progress) : t.progress;
				
				cowTrans.position = Vector3.Lerp(startPos, targetPos, time);
	        	RaycastHit hit;  
	        	// The ray starts 10 units above and reaches 20 units down, so only ground within
	        	// 10 units above or below the path is found; with no hit, the interpolated height
	        	// is kept.
	        	if (Physics.Raycast (cowTrans.position + 10f * Vector3.up, -Vector3.up, out hit, 20f, layers)) {  
					cowTrans.position = new Vector3(cowTrans.position.x, hit.point.y, cowTrans.position.z);
	        	}
	        	if (!rotated && t.progress > rotStartPercentage) {
	        		StartCoroutine("Rotate", rotTime);
	        		rotated = true;
	        	}
	        	
	        	yield return null;
			}
			
			rotated = false;
			
			// After the last waypoint the index wraps back to 0.
			if (currentTarget < movPos.Length - 1) {
				currentTarget++;
			} else {
				currentTarget = 0;
			}
			
			startPos = cowTrans.position;
			targetPos = GetTargetPos();
		}
	}
	
	private IEnumerator Rotate (float time) {
		
		Quaternion start = cow.transform.rotation;
		// The target rotation is read when the coroutine starts, while currentTarget still points
		// at the waypoint being approached.
		Quaternion end = movPos[currentTarget].rotation;
		
		Transform cowTrans = cow.GetComponent<Transform>();
		
		Timer t = new Timer(time);
		while (t) {
			cowTrans.rotation = Quaternion.Lerp(start, end, t.progress);
			yield return null;
		}
	}
	
	private Vector3 GetTargetPos() {
		return movPos[currentTarget].position;
	}
	
	private void OnImpact () {
		StopCoroutine("Bump");
		StartCoroutine("Bump");
	}
	
	private IEnumerator Bump () {
		// Rotate is stopped as well, so a turn in progress is abandoned where it is.
		StopCoroutine("Move");
		StopCoroutine("Rotate");
		
		animations.CrossFade("hit", 0.1f);
		
		yield return new WaitForSeconds(1);
		StartCoroutine("Move");
	}
}
