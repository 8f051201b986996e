/*
 * Tracks colliders inside this object's triggers; somethingInside stays true while any remain.
 * AddTrigger attaches extra trigger boxes, which can copy another box's centre and size.
 */
using UnityEngine;
using System.Collections.Generic;

public class InsiderTrigger: MonoBehaviour {
	LinkedList<Collider> insiders = new LinkedList<Collider>();

	public bool somethingInside {
		get {
			return insiders.First != null;
		}
	}
	
	void OnTriggerEnter(Collider target) {
		insiders.AddLast(target);
	}

	void OnTriggerExit(Collider target) {
		insiders.Remove(target);
	}
	
	public void AddTrigger(BoxCollider copy) {
		AddTrigger(copy.center, copy.size);
	}
	
	/// <summary>
	/// The center and size apply in this object's local space, whichever object they were copied
	/// from.
	/// </summary>
	public void AddTrigger(Vector3 center, Vector3 size) {
		var myCol = gameObject.AddComponent<BoxCollider>();
		myCol.center = center;
		myCol.size = size;
		myCol.isTrigger = true;
	}
}
