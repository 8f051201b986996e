/*
 * Reports racers, the player and objects tagged SnowballKiller entering or leaving this trigger to
 * parent objects via AddCar and RemoveCar, and records the latest one in lastCar.
 */
using UnityEngine;

public class MonkeyTrigger : MonoBehaviour {
	public Transform lastCar;

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Racer" || other.gameObject.tag == "Player" || other.gameObject.tag == "SnowballKiller") {
			lastCar = other.transform;
			SendMessageUpwards("AddCar", other.transform);
		}
	}

	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Racer" || other.gameObject.tag == "Player" || other.gameObject.tag == "SnowballKiller") {
			lastCar = other.transform;
			SendMessageUpwards("RemoveCar", other.transform);
		}
	}
}
