/*
 * A temporary slippery patch. Racers that enter are queued, and each is made to slip once when
 * mostly grounded. After timeOut seconds the trigger is removed, the patch sinks 2 units over 2
 * seconds and is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SnowPatch : MonoBehaviour {
	
	public float power = 100;
	public float timeOut = 25;
	public float fadeTime = 1;
	public Color skidColor = Color.white;
	
	List<RacePosition> inners = new List<RacePosition>();
	Timer timer;
	
	void Awake () {
		// Entries during this first 0.1 seconds are ignored, while the timer still reads true.
		timer = new Timer(0.1f);
		StartCoroutine("Melt");
		StartCoroutine("CheckSlip");
	}
	
	void OnTriggerEnter (Collider c) {
		if (timer)
			return;
		RacePosition rp = c.gameObject.GetComponent<RacePosition>();
		if (rp != null) {
			inners.Add(rp);
		}
	}
	
	void OnTriggerExit (Collider c) {
		RacePosition rp = c.gameObject.GetComponent<RacePosition>();
		if (rp != null && inners.Contains(rp)) {
			inners.Remove(rp);
		}
	}
	
	IEnumerator CheckSlip () {
		while (true) {
			// Stepping i back after RemoveAt keeps the loop from skipping the element that slides
			// into the freed slot.
			for (int i = 0; i < inners.Count; i++) {
				RacePosition rp = inners[i];
				if (rp.mostlyGrounded) {
					VehicleControls vc = rp.GetComponent<VehicleControls>();
					// The coroutine runs on the vehicle, so the slip continues after this patch is
					// destroyed.
					vc.StartCoroutine(vc.Slip(power));
					vc.gameObject.SendMessage("OnGoo", skidColor);
					inners.RemoveAt(i);
					i--;
				}
			}
			yield return null;
		}
	}
	
	IEnumerator Melt () {
		yield return new WaitForSeconds(timeOut);
		// Removing the collider first stops new entries and exits while the patch sinks.
		Destroy(collider);
		Vector3 cachedPos = transform.position;
		Timer t = new Timer(2.0f);
		while (t) {
			transform.position = Vector3.Lerp(cachedPos, cachedPos-2*Vector3.up, t.progress);
			yield return null;
		}
		Destroy(gameObject);
	}
}
