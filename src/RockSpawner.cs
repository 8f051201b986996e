/*
 * Instantiates the rock prefab at the spawner transform at random intervals between
 * spawnIntervalMin and spawnIntervalMax while spawn is true.
 */
using UnityEngine;
using System.Collections;

public class RockSpawner : MonoBehaviour {
	public GameObject rock;
	public Transform spawner;
	float spawnInterval;
	public bool spawn = true;
	public float spawnIntervalMin = 3, spawnIntervalMax = 5;
	
	void Start () {
		StartCoroutine("Spawn");
	}
	
	IEnumerator Spawn () {
		if(spawn)
		{
			Instantiate(rock, spawner.position, spawner.rotation);
			spawnInterval = Random.Range(spawnIntervalMin, spawnIntervalMax);
		}
		// When spawn is false, the last interval is reused (0 if none was ever drawn), so the
		// check repeats at that pace.
		yield return new WaitForSeconds(spawnInterval);
		// Each cycle starts a new coroutine instead of looping inside this one.
		StartCoroutine("Spawn");
	}
}
