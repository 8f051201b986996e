/*
 * Dims a line renderer by the main camera's distance from the ray: each frame it finds the ray
 * point closest to the camera and scales the original colour from zero there to full at
 * maxDistance.
 */
using UnityEngine;

public class LightRay : MonoBehaviour {
	public float rayLength = 100;
	public float maxDistance = 50;
	private LineRenderer ren;
	private Material mat;
	private Color col;
	private Line line;
	private Transform _trans;
	private Transform cam;
	private Vector3 cp = Vector3.zero;
	
	private Transform trans {
		get {
			if(_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}
	
	void Start () {
		ren = GetComponent<LineRenderer>();
		mat = ren.material;
		col = Utils.GetColor(mat);
		line = new Line(trans.position, trans.position + transform.forward * rayLength);
		cam = GameObject.FindWithTag("MainCamera").transform;
	}
	
	void Update () {
		float t = 0;
		cp = line.ClosestPointOnCurve(cam.position, 0, out t);
		float sqrDist = Vector3.SqrMagnitude(cam.position - cp);
		// Squared distance over squared range: with maxDistance 50 and the camera 25 away, factor
		// is 625/2500 = 0.25.
		float factor = sqrDist / (maxDistance * maxDistance);
		factor = Mathf.Clamp(factor, 0, 1);
		Color c = col * factor;
		Utils.SetColor(mat, c);
	}
	
	void OnDrawGizmosSelected() {
		Vector3 end = trans.position + trans.forward * rayLength;
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(trans.position, 1);
		Gizmos.DrawLine(trans.position, end);
		Gizmos.DrawSphere(end, 1);
		Gizmos.color = Color.red;
		if(cp != Vector3.zero) {
			Gizmos.DrawSphere(cp, 5);
		}
	}
	
}
