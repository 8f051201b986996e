/*
 * Each frame, enables all child renderers while this object is within disableDistance of the main
 * camera and disables them beyond it.
 */
using UnityEngine;

public class CullAtDistance : MonoBehaviour {
	
	public float	disableDistance = 100;
	
	private Transform trans;
	private Transform cam;
	private Renderer[] rens;
	
	void Start () {
		rens = GetComponentsInChildren<Renderer>();
		cam = Camera.main.transform;
		trans = transform;
	}
		
	void Update () {
		// If the camera is gone, the renderers keep their last state.
		if (cam) {
			foreach (var r in rens) {
				// The distance is measured from this object, so all renderers switch together.
				r.enabled = (Vector3.Distance(cam.position, trans.position) < disableDistance);
			}
		}
	}
}
