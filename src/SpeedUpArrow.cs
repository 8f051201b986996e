/*
 * Boosts racers that enter the trigger. It scales their velocity at once, then for duration
 * seconds holds their engine's boost flag and adds a BoostPusher. A short extra acceleration runs
 * meanwhile, and the pusher is removed when the time runs out.
 */
using UnityEngine;
using System.Collections;

public class SpeedUpArrow : MonoBehaviour {
	
    public float speedEffectStart = 20;
    public float speedEffectEnd = 40;
    public float duration = 7.0f;
    public float exitBoostPower = 1.5f;
	
	private Engine engine;
	private AudioSource soundSource;
	public string boostSound = "rocketexplode";
	
	void OnTriggerEnter(Collider c) {
		if(c.gameObject.tag == "Racer" || c.gameObject.tag == "Player" || c.gameObject.tag == "SnowballKiller")
		{
			if(soundSource == null) {
				soundSource = ManagedAudio.GetClip(boostSound).PlayOnce(gameObject);
			}
			
			GameObject owner = c.gameObject;
			// Kinematic bodies are skipped, since their velocity is not driven by physics.
			if (!c.rigidbody.isKinematic) {
				// The default 1.5 adds half the current speed at once.
				c.rigidbody.velocity *= exitBoostPower;
			}
			
			StartCoroutine("Boost", owner.GetComponent<Engine>());
		}
			
	}
	
	float GetSpeedFrac (Engine caller) {
		// Maps speed between speedEffectStart and speedEffectEnd onto 0..1, clamped; with the
		// defaults, 30 gives 0.5 and anything under 20 gives 0.
		return Mathf.Clamp01((caller.rigidbody.velocity.magnitude - speedEffectStart) / (speedEffectEnd - speedEffectStart));
	}
	
	IEnumerator Up (Rigidbody b) {
		Timer t = new Timer(0.6f);
		while (t) {
			// Adds speed along the current direction at a rate of 10 units per second scaled by
			// the timer's progress.
			b.velocity += b.velocity.normalized*t.progress*10*Time.deltaTime;
			yield return null;
		}
	}
	
	IEnumerator Boost (Engine caller) {
		yield return null;
		caller.boost = true;
		// The component is kept so that exactly this instance is destroyed when the boost ends.
		BoostPusher bp = caller.gameObject.AddComponent<BoostPusher>();
		StartCoroutine(Up(caller.rigidbody));
		Timer t = new Timer(duration);
		while(t) {
			// Re-set every frame, so it stays on for the whole duration even if cleared elsewhere
			// meanwhile.
			caller.boost = true;
			yield return null;
		}
		caller.boost = false;
		Destroy(bp);
	}
}
