/*
 * Emits a random number of particles per batch one by one, rotating the array's last particle
 * after each emit to its velocity as seen by the main camera.
 */
using UnityEngine;
using System.Collections;

public class ParticleRotateTowardsVelocity : MonoBehaviour {
	IEnumerator Start () {
		ParticleEmitter em = particleEmitter;
		em.emit = false;
		while(true) {
			int e = (int)Random.Range(em.minEmission, em.maxEmission);
			for(int i = 0; i < e; i++) {
				em.Emit(1);
				Particle[] p = em.particles;
				Particle last = p[p.Length - 1];
				if(Camera.main) {
					last.rotation = Utils.FullAngle(last.velocity, Vector3.up, Camera.main.transform.right);
				}
				p[p.Length - 1] = last;
				em.particles = p;
				// For e = 5 the waits are 0, 0.25, 0.5, 0.75 and 1 seconds, so one batch spans 2.5
				// s.
				yield return new WaitForSeconds(i / Mathf.Max(1f, e - 1)); //distribute the delays
			}
			yield return null;
		}
	}
}
