/*
 * Emits particles only while a smoothed power value is at least 0.5 and the racer is mostly
 * grounded, at a rate that rises with the parent rigidbody's speed.
 */
using UnityEngine;

public class SpeedBasedParticleEmission : MonoBehaviour {
	
	public float emissionToSpeedFactor = 2;
	public float minEmmision;
	public float targetPower;
	
	Rigidbody parent;
	ParticleSystem particleSystem;
	float powerFactor;
	RacePosition racePosition;
    
    void Start() {
        parent = Utils.GetComponentInParents<Rigidbody>(this.transform);
		racePosition = Utils.GetComponentInParents<RacePosition>(this.transform);
		particleSystem = this.GetComponent<ParticleSystem>();
		particleSystem.Stop();
    }
	
	void Update() {
		// Eases toward targetPower by a share of Time.deltaTime × 5 of the gap each frame, so
		// changes ramp in over a fraction of a second.
		powerFactor = Mathf.Lerp(powerFactor, targetPower, Time.deltaTime * 5.0f);
		
		if(powerFactor >= 0.5f && racePosition.mostlyGrounded)
		{
			particleSystem.Play();	
		} else {
			particleSystem.Stop();
		}
		
		if(particleSystem.isPlaying)		
			particleSystem.emissionRate = (parent.velocity.magnitude * emissionToSpeedFactor + minEmmision) * powerFactor;
	}
}
