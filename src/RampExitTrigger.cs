/*
 * When a vehicle's body leaves the trigger, plays the jump sound unless its id is empty and starts
 * BoostCar, which can scale velocity right away and again on landing.
 */
using UnityEngine;
using System.Collections;

public class RampExitTrigger : MonoBehaviour
{
	public string jumpSoundID = "rampsqueek";
	public bool boostWhenExit = false;
	public float exitBoostPower = 1.5f;
	public bool boostWhenLanding = true;
	public float landingBoostPower = 2.5f;
	
	void OnTriggerExit(Collider other)
	{
		var vs = Utils.GetComponentInParents<VehicleSetup>(other.transform);
		var otherBody = other.GetComponent<Rigidbody>();

		if (vs != null && otherBody != null){
			if (jumpSoundID != string.Empty)
				ManagedAudio.GetClip(jumpSoundID).PlayOnce(vs.gameObject);

			StartCoroutine("BoostCar", otherBody);
		}
	}

	IEnumerator BoostCar(Rigidbody b)
	{
		var p = b.GetComponent<RacePosition>();

		if (boostWhenExit){
			if (!b.isKinematic)
				b.velocity *= exitBoostPower;
		}

		// Waits first for the car to leave the ground, then to land, before multiplying velocity;
		// 20 m/s times 2.5 becomes 50.
		if (boostWhenLanding){
			while (p.mostlyGrounded)
				yield return null;
			while (!p.mostlyGrounded)
				yield return null;

			b.velocity *= landingBoostPower;	
		}
	}
}
