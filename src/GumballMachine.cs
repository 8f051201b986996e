/*
 * Spawns gumballs on a repeating, randomly timed cycle. When spawn is true, each cycle plays the
 * sound and instantiates a ball at the spawner. It then gives the ball a random life between
 * ballLifeMin and ballLifeMax and a push near the spawner's forward. The coroutine then waits a
 * random interval and starts itself again.
 */
using UnityEngine;
using System.Collections;

public class GumballMachine: MonoBehaviour {
	public float ballLifeMin = 8;
	public float ballLifeMax = 12;
	public float spawnIntervalMin = 3;
	public float spawnIntervalMax = 5;
	
	public bool spawn = true;
	
	public GameObject gumBall;
	
	public Transform spawner;
	public string spawnSound;
	
	ManagedClip spawnClip;
	
	float spawnInterval;
	
	void Start() {
		spawnClip = ManagedAudio.GetClip(spawnSound);
		StartCoroutine("Spawn");
	}
	
	IEnumerator Spawn() {
		if (spawn) {
			spawnClip.PlayOnce(spawner.position);
			
			var ballOb = (GameObject) GameObject.Instantiate(gumBall, spawner.position, spawner.rotation);
			var ball = ballOb.GetComponent<Gumball>();

			// Adding a random unit vector to forward points between the two, so the launch tilts
			// less than 90 degrees from forward, with strength 4000 to 5000.
			var force = new Vector3(UnityEngine.Random.Range(-1f,1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;
			ball.Initialise(UnityEngine.Random.Range(ballLifeMin, ballLifeMax), (spawner.forward + force).normalized * UnityEngine.Random.Range(4000f, 5000f));
		}
		
		// An interval is chosen on every cycle, so a machine with spawn false still waits between
		// checks.
		spawnInterval = UnityEngine.Random.Range(spawnIntervalMin, spawnIntervalMax);
		yield return new WaitForSeconds(spawnInterval);
		
		// Each cycle starts a fresh coroutine by name instead of looping.
		StartCoroutine("Spawn");
	}
}
