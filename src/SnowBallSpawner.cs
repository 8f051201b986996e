/*
 * Launches a snowball from spawnPos when a racer or player box collider enters, at most once every
 * minTimeBetween seconds.
 */
using UnityEngine;
using System.Collections;

public class SnowBallSpawner : MonoBehaviour {
	
	public GameObject snowBall;
	public Transform spawnPos;
	bool canSpawn = true;

	public float minTimeBetween = 10;
	
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == "Racer" || other.gameObject.tag == "Player") {
			if(other is BoxCollider) {
				
				if(canSpawn)
				{
					// Cleared before spawning so other entries during the cooldown are ignored;
					// WaitForSpawn sets it back afterwards.
					canSpawn = false;
					StartCoroutine(WaitForSpawn());
					GameObject ball = Instantiate(snowBall, spawnPos.position, spawnPos.rotation) as GameObject;
					// Launch speed is 20 units per second along spawnPos forward.
					ball.rigidbody.velocity = spawnPos.forward * 20;
				}	
			}
		}	
	}
	
	IEnumerator WaitForSpawn()
	{
		yield return new WaitForSeconds(minTimeBetween);
		canSpawn = true;
	}
}
