/*
 * Places a particle effect on the side of its parent's box collider that faces the camera. Each
 * frame, the direction to the camera in the parent's local space is shrunk to the box surface and
 * pushed out by distanceFactor. Start pre-runs the emitter for one second. After effectTime the
 * effect detaches, stops emitting and disables its own Update.
 */
using UnityEngine;
using System.Collections;

public class Electricity : MonoBehaviour {
	
	public float distanceFactor = 1.5f;
	public float effectTime = 3;
	
	Transform cam;
	Transform parent;
	Transform trans;
	BoxCollider col;
	
	void Start () {
		parent = transform.parent;
		trans = transform;
		// No main camera is on while the highscore table is up; the effect then stays where it is.
		cam = Camera.main ? Camera.main.transform : null;
		col = parent.GetComponent<BoxCollider>();
		GetComponent<ParticleEmitter>().Simulate(1);
		StartCoroutine("StopEffect");
	}
	
	public static float min(params float[] val) {
        // When called with no values, this returns positive infinity.
        float m = float.PositiveInfinity;
 
        for (int i=0;i<val.Length;i++) {
            if (val[i] < m) m =val[i];
        }
        return m;
    }
 
 	public static Vector3 BoxClamp (Vector3 dir, Bounds b) {
        // Each ratio is how far dir can be scaled before that axis reaches the box face. Example:
        // extents (1,2,1) and dir (4,1,0) give 0.25, 2 and infinity (x/0), so the result is
        // (1,0.25,0). Only extents are used, so the box is measured about the local origin.
        float xmin = Mathf.Abs(b.extents.x / dir.x);
        float ymin = Mathf.Abs(b.extents.y / dir.y);
        float zmin = Mathf.Abs(b.extents.z / dir.z);
 
        // Including 1 in the minimum means a direction that is already inside the box is never
        // lengthened.
        return (dir * min(xmin, ymin,zmin, 1));
    }
	
	IEnumerator StopEffect () {
		yield return new WaitForSeconds(effectTime);
		// Detaching leaves the remaining particles where they are, and disabling the component
		// stops Update from moving them.
		trans.parent = null;
		GetComponent<ParticleEmitter>().emit = false;
		enabled = false;
	}
	
	void Update () {
		if (!cam) return;
		Vector3 dir = parent.InverseTransformDirection(cam.position - parent.position);
		dir = BoxClamp(dir, new Bounds(col.center, col.size));
		trans.localPosition = dir * distanceFactor;
	}
}
