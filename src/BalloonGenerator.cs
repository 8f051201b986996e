/*
 * Once the race is in progress, spawns a random balloon prefab near this point every spawnInterval
 * seconds, skipping a spawn while the main camera is farther than cullDistance. Each balloon gets
 * a random offset, an upward-leaning random direction and a random speed, and its Balloon
 * component does the moving.
 */
using UnityEngine;
using System.Collections;

public class BalloonGenerator : MonoBehaviour 
{
	public GameObject[] balloonPrefabs;
	public float spawnInterval = 0.5f;
	public float minSpeed = 2f;
	public float maxSpeed = 3f;
	public float spread = 1f;
	
	public float cullDistance = 50f;
	
	private Transform trans;
	private Transform cam;
	
	void GenerateBalloons()
	{
		// Only run if the camera is close enough
		if(Vector3.Distance(trans.position, cam.position) > cullDistance)
			return;
		
		Object prefab = Utils.PickRandom(balloonPrefabs);
		Vector3 spawnPos = new Vector3(Random.value - Random.value,
									Random.value - Random.value,
									Random.value - Random.value).normalized;
		// A random unit vector scaled by 0..spread places the balloon within a sphere of radius
		// spread.
		spawnPos *= (Random.value * spread);
		
		GameObject balloon = (GameObject)Instantiate(prefab, transform.position + spawnPos, Quaternion.identity);
		
		Balloon bScript = balloon.GetComponent<Balloon>();
		Vector3 randomness = new Vector3((Random.value - Random.value) * 2f, 
											Random.value,
											(Random.value - Random.value) * 2f);
		// x and z are in -2..2 and y in 0..1, added to this object's up, so the direction leans
		// along up.
		randomness = transform.up + randomness;
		
		bScript.moveDirection = randomness;
		// With the defaults 2 and 3, Random.value 0.5 gives a speed of 2.5.
		bScript.speed = minSpeed + (Random.value * (maxSpeed - minSpeed));
		
	}
	
	IEnumerator Start()
	{
		trans = transform;
		cam = Camera.main.transform;
		while(!RacePhase.inProgress)
			yield return null;
		
		InvokeRepeating("GenerateBalloons", 0f, spawnInterval);
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(transform.position - new Vector3(-0.33f, 0f, 0f), 1f);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position - new Vector3(0.33f, 0f, 0f), 1f);
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.DrawWireSphere(transform.position, cullDistance);
	}
}
