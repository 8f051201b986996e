/*
 * Lists the GameObjects whose colliders are inside this trigger: entry adds one entry, exit
 * removes one.
 */
using UnityEngine;
using System.Collections.Generic;

public class InsiderList: MonoBehaviour {
	List<GameObject> _insiders = new List<GameObject>();
	public List<GameObject> insiders {
		get {
			return _insiders;
		}
	}
	
	void OnTriggerEnter(Collider c) {
		_insiders.Add(c.gameObject);
	}
	
	void OnTriggerExit(Collider c) {
		_insiders.Remove(c.gameObject);
	}
}
