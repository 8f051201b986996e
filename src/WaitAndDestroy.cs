/*
 * Destroys its GameObject lifeTime seconds after Start, ten seconds by default.
 */
using UnityEngine;
using System.Collections;

public class WaitAndDestroy : MonoBehaviour {
	public float lifeTime = 10;
	
	void Start () {
		StartCoroutine(DestroyAfterWait());
	}
	
	IEnumerator DestroyAfterWait() {
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);	
	}
}
