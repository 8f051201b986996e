/*
 * Keeps a list of cars maintained through AddCar and RemoveCar, and loops forever. Each round it
 * picks a random car, plays the throw animation and waits a random pause before picking again.
 * CreateProjectile spawns the projectile and aims it at the last chosen car.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThrowingMonkey : MonoBehaviour {
	public AnimationProperties animProp;
	public GameObject projectile;
	public Transform handPos;
	
	public float minTimeBetweenThrows = 0.5f;
	public float maxTimeBetweenThrows = 1;
	
	public MonkeyTrigger trigger;
	
	private List<Transform> targets = new List<Transform>();
	private Transform currentTarget; 
	
	void Start() {
		animProp.animation.Play("idle");
		StartCoroutine(MonkeyAround());
	}
	
	public void AddCar(Transform target) {
		targets.Add(target);
	}
	
	public void RemoveCar(Transform target) {
		targets.Remove(target);
	}
	
	IEnumerator MonkeyAround() {
		while(true) {
			if (targets.Count > 0) {
				Transform newTarget = targets[Random.Range(0,targets.Count)];
				// A car that was also picked last time is taken again only when Random.value
				// exceeds 0.7, about 30 percent of the time. Otherwise nothing is thrown this
				// round.
				if (newTarget != currentTarget || (newTarget == currentTarget && Random.value > 0.7f)) {
					currentTarget = newTarget;
					animProp.animation.CrossFade("throw");
					// Waits for the whole throw clip before picking again. CreateProjectile is
					// called by an event on the throw clip.
					yield return new WaitForSeconds(animProp.animation["throw"].length);
		 		}
			}
			yield return new WaitForSeconds(Random.Range(minTimeBetweenThrows, maxTimeBetweenThrows));
		}	
	}
	
	public void CreateProjectile() {
		if (targets.Count > 0) {
			GameObject newProjectile = Instantiate(projectile, handPos.position, handPos.rotation) as GameObject;
			newProjectile.GetComponent<MonkeyProjectile>().target = currentTarget;
		}
	}
}
