/*
 * Scales the drag of rigidbodies inside this trigger by how deep they sit in it. On entry, each
 * object's collider, body and starting drag are recorded once. Each frame the drag is raised by
 * depth, and on exit the recorded drag is restored.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterTrigger : MonoBehaviour {
	private Collider col;
	
	struct DragParts {
		public Collider collider;
		public Rigidbody rigidBody;
		public float originalDrag; 
		public DragParts(Collider collider, Rigidbody rigidBody, float originalDrag){
			this.collider = collider;
			this.rigidBody = rigidBody;
			this.originalDrag = originalDrag;
		}		
	}
	
	Dictionary<GameObject, DragParts> bodyDrag = new Dictionary<GameObject, DragParts>();
	
	public float minDragFactor 		= 1;
	public float maxDragFactor 		= 10;
	
	void Awake() {	
		col = collider;
	}
	
	void OnTriggerEnter(Collider other) {
		GameObject otherGO = other.gameObject;
		Rigidbody body = otherGO.GetComponent<Rigidbody>();
		if (body != null && !bodyDrag.ContainsKey(otherGO)) {
			bodyDrag.Add(otherGO, new DragParts(other, body, body.drag));
		}
	}
	
	void Update() {
		Bounds waterBounds = col.bounds;
		
		foreach (KeyValuePair<GameObject, DragParts> kvp in bodyDrag) {
			// A body destroyed in the water gets no exit event, so it is passed over.
			if (kvp.Key == null) continue;
			// Depth runs from the water's top down to the collider's bottom, over the water's
			// height. With a top of 0, a bottom of -2 and a collider bottom of -1, the fraction is
			// 0.5, a factor of 5.5 with the defaults. Mathf.Lerp clamps the fraction to the 0 to 1
			// range.
			float submergedFraction = (waterBounds.max.y - kvp.Value.collider.bounds.min.y) / (waterBounds.max.y - waterBounds.min.y);
			float dragFactor = Mathf.Lerp(minDragFactor, maxDragFactor, submergedFraction);
			kvp.Value.rigidBody.drag = kvp.Value.originalDrag * dragFactor;
		}
	}
	
	void OnTriggerExit(Collider other) {
		GameObject otherGO = other.gameObject;
		if (bodyDrag.ContainsKey(otherGO)) {
			bodyDrag[otherGO].rigidBody.drag = bodyDrag[otherGO].originalDrag;
			bodyDrag.Remove(otherGO);
		}
	}
}
