/*
 * Trigger for the cow. When a BoxCollider on an object tagged Racer or Player enters, it plays the
 * impact sound, sends onImpact up its own hierarchy and sends effectOnVehicle with slipForce to
 * the vehicle.
 */
using UnityEngine;

public class CowObstacle : MonoBehaviour {
	
	public float slipForce = 100000;
	
	public string impactSoundID = "cow-hits-car";
	private AudioSource impactSoundSource;
	
	public string effectOnVehicle = "Impact";
	public string onImpact = "OnImpact";
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Racer" || other.gameObject.tag == "Player") {
			if (other is BoxCollider) {
				
				// A new sound starts only while no source is held, so repeated hits do not stack
				// sounds while the stored source still exists.
				if (impactSoundSource == null) {
					impactSoundSource = ManagedAudio.GetClip(impactSoundID).PlayOnce(gameObject);
				}
				
				gameObject.SendMessageUpwards(onImpact);
				other.gameObject.SendMessage(effectOnVehicle, slipForce);
				
			}
		}
	}
}
