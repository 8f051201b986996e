/*
 * Slows racers that enter the trigger. It cuts their velocity at once, then for duration seconds
 * holds their engine's slow flag and briefly decelerates them.
 */
using UnityEngine;
using System.Collections;

public class SlowDownArrow : MonoBehaviour {
	public float duration = 7.0f;
    public float exitBoostPower = 0.75f;
	
	private Engine engine;
	private AudioSource soundSource;
	public string boostSound = "itemevil";
	
	void OnTriggerEnter(Collider c) {
		// Only objects tagged Racer, Player or SnowballKiller are affected.
		if(c.gameObject.tag == "Racer" || c.gameObject.tag == "Player" || c.gameObject.tag == "SnowballKiller") {
			// A sound is started only while no earlier source is held, so overlapping entries do
			// not stack sounds.
			if(soundSource == null) {
				soundSource = ManagedAudio.GetClip(boostSound).PlayOnce(gameObject);
			}
			
			GameObject owner = c.gameObject;
			if (!c.rigidbody.isKinematic) {
				// An immediate cut; the default 0.75 removes a quarter of the speed.
				c.rigidbody.velocity *= exitBoostPower;
			}

			StartCoroutine("SlowDown", owner.GetComponent<Engine>());
				
		}
	}
	

	IEnumerator Down (Rigidbody b) {
		Timer t = new Timer(0.6f);
		while (t) {
			// Removes speed along the current direction at a rate of 10 units per second scaled by
			// the timer's progress.
			b.velocity -= b.velocity.normalized*t.progress*10*Time.deltaTime;
			yield return null;
		}
	}
	
	IEnumerator SlowDown (Engine caller) {
		// Waiting one frame means the flag and deceleration start on the frame after entry.
		yield return null;
		caller.slow = true;
		StartCoroutine(Down(caller.rigidbody));
		Timer t = new Timer(duration);
		while(t) {
			// Re-set every frame, so it stays on for the whole duration even if cleared elsewhere
			// meanwhile.
			caller.slow = true;
			yield return null;
		}
		caller.slow = false;
	}
	
	
}
