/*
 * Keeps the object glued to the ground each frame by casting down onto the Surface, Road and
 * Offroad layers.
 */
using UnityEngine;

public class SnapToFloor : MonoBehaviour {
	Transform trans;
	public float snapDistance = 3.0f;
	
	void Awake () {
		trans = transform;
	}
	
	void LateUpdate () {
		RaycastHit hit;
		// Starting snapDistance above and casting 2 × snapDistance finds ground up to snapDistance
		// above or below. When nothing is hit, the position is left as it is.
		bool hitUp = Physics.Raycast(trans.position + Vector3.up*snapDistance, -Vector3.up, out hit, snapDistance * 2.0f, Utils.GetLayer("Surface") | Utils.GetLayer("Road") | Utils.GetLayer("Offroad"));
		if (hitUp) {
			trans.position = hit.point;
		}
	}
}
