/*
 * Plays leg and impact sounds at the foot object and shakes the tagged main camera on impact. The
 * shake weakens with the square of the camera's distance beyond maxShakeDistance.
 */
using UnityEngine;

public class RobotEvents : MonoBehaviour {
	ManagedClip moveLegClip, impactClip;
	Transform cam, trans; 
	public GameObject foot;
	public float maxShakeDistance = 50;
	CameraShaker shaker;
	public string moveLegSound, impactSound;
	
	void Start () {
		trans = transform;
		moveLegClip = ManagedAudio.GetClip(moveLegSound);
		impactClip = ManagedAudio.GetClip(impactSound);
		GameObject cameraObject = GameObject.FindWithTag("MainCamera");
		cam = cameraObject.transform;
		shaker = cameraObject.GetComponent<CameraShaker>();
	}
	
	void Prestomp () {
		moveLegClip.PlayOnce(foot);
	}
	
	void Stomp () {
		impactClip.PlayOnce(foot);
		float distance2 = Vector3.SqrMagnitude(cam.position - trans.position);
		// Inverse-square falloff: with maxShakeDistance 50 and the camera 100 away, 2500/10000
		// gives 0.25 and a shake of 0.125. Anything closer than 50, including distance zero,
		// clamps to 1 and a full 0.5 shake.
		float factor = maxShakeDistance * maxShakeDistance / distance2;
		factor = Mathf.Clamp(factor, 0, 1);
		shaker.Shake(0.5f * factor);
	}
}
