/*
 * Lets AI-controlled vehicles entering this trigger receive a JumpLog message; colliders without
 * VehicleSetup and player-driven vehicles are ignored.
 */
using UnityEngine;

public class JumpTrigger : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter(Collider other){
		VehicleSetup v = other.gameObject.GetComponent<VehicleSetup>();
		
		if(v == null) {
			return;
		}
		
		if(v.controlType != CarControlType.AI) {
			return;
		}
		
		float chance = Random.value;
		
		if(chance <= 1f){
			other.gameObject.SendMessage("JumpLog", SendMessageOptions.DontRequireReceiver);
		}
	}
}
