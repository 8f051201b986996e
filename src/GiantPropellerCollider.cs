/*
 * Sends Impact with impactPower to an object tagged Racer or Player when its BoxCollider enters
 * this trigger; other collider types on those objects are ignored.
 */
using UnityEngine;

public class GiantPropellerCollider : MonoBehaviour {
	
	public float impactPower = 1000;
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Racer" || other.gameObject.tag == "Player") {
			if (other is BoxCollider) {
				other.gameObject.SendMessage("Impact", impactPower);
			}
		}
	}
}
