/*
 * Animates one crowd member from a 4 by 4 texture sheet and hides it when it is far from the main
 * camera, both on 0.1 s repeating timers. On Start it picks a random material when any are listed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrowdScript : MonoBehaviour {
	
	private TextureAnimator anim;
	
	public int type;
	public int frame;
	
	public List<Material>	materials;

	private Transform trans;
	private Transform cam;
	private Renderer ren;
	
	public float cullDistance = 100;

	void Start () {
		cam = Camera.main.transform;
		trans = gameObject.transform;
		
		ren = GetComponentInChildren<Renderer>();
		if (materials.Count > 0) {
			ren.material = materials.PickRandom();
		}
		
		anim = new TextureAnimator(4, 4, ren);
		// type picks the first cell of a row: 0, 4, 8 or 12. Example: type 8 with frame 3 shows
		// cell 11, and frame then wraps to 0.
		type = Random.Range(0, 4) * 4;
		frame = Random.Range(0, 4);
		
		InvokeRepeating("Animate", 0.1f, 0.1f);
		
		InvokeRepeating("CheckCull", 0.1f, 0.1f);
	}
	
	private void CheckCull () {
		if (cam) {
			Vector3 dist = cam.position - trans.position;
			// Squared lengths are compared, so no square root is taken; cullDistance 100 compares
			// against 10000.
			bool enable = Vector3.SqrMagnitude(dist) < cullDistance * cullDistance;
			ren.enabled = enable;
		}
	}
	
	void Animate () {
		
		anim.SetFrame(type + frame);
		frame = (frame + 1) % 4;
	}
	
    void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, 1);
    }
}
