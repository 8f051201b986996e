using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Explodes the object that is attached. Used for vehicle destruction.
/// </summary>
public class ExplodeStuff : MonoBehaviour {
	public List<GameObject> keepCollidersOf;
	public List<GameObject> keepRigidBodiesOf;
	Rigidbody[] bodies;
	Collider[] colliders;
	Renderer[] renderers;
	public float power = 200;
	public float inertAfterSeconds = 3;
	
	void Start() {
		Vector3 centerPoint	= Vector3.zero;
		renderers			= GetComponentsInChildren<Renderer>();
		bodies				= GetComponentsInChildren<Rigidbody>();
		colliders			= GetComponentsInChildren<Collider>();
		
		foreach (Renderer ren in renderers) {
			centerPoint 	+= ren.bounds.center;
		}
		
		//Calculate center point of the pieces
		centerPoint 		/= renderers.Length;
		
		//move bodies away from the center point
		foreach (Rigidbody body in bodies) {
			// Every rigidbody needs a renderer on the same object, or this throws.
			body.AddForce((body.renderer.bounds.center - centerPoint).normalized * power);	//Blast apart
			body.AddTorque(new Vector3(Random.value, Random.value, Random.value));			//Add some rotation
		}
		
		//Remove colliders and rigidbodies after a delay, then sink the object for 2 seconds and remove it
		StartCoroutine("MakeInert");
	}
	
	IEnumerator MakeInert() {
		yield return new WaitForSeconds(inertAfterSeconds);
		
		foreach (Rigidbody body in bodies) {
			// Objects in the keep lists keep their physics after the delay.
			if (!keepRigidBodiesOf.Contains(body.gameObject)) {
				Destroy(body);
			}
		}
		
		foreach (Collider col in colliders) {
			if (!keepCollidersOf.Contains(col.gameObject)) {
				Destroy(col);
			}
		}
		
		Vector3 cachedPos 	= transform.position;
		Timer t				= new Timer(2);
		while (t) {
			// Sinks the object two units over two seconds, then destroys it.
			transform.position = Vector3.Lerp(cachedPos, cachedPos - 2 * Vector3.up, t.progress);
			yield return null;
		}
		
		Destroy(gameObject);
	}
	
}
