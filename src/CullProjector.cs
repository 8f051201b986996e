/*
 * Each frame, enables the projector while it is within disableDistance of the main camera. If
 * there was no main camera at Start, the projector is never toggled.
 */
using UnityEngine;

public class CullProjector : MonoBehaviour {
	
	public float	disableDistance = 100;
	
	private Transform cam;
	private Transform trans;
	private Projector projector;
	
	void Start () {
		projector = GetComponent<Projector>();
		if (Camera.main)
			cam = Camera.main.transform;
		trans = transform;
	}
		
	void Update () {
		if (cam) {
			projector.enabled = (Vector3.Distance(cam.position, trans.position) < disableDistance);
		}
	}
}
