/*
 * Waits lifeTime seconds, then fades every child renderer found at Start over fadeTime. It
 * destroys the GameObject once that fade time has passed.
 */
using UnityEngine;
using System.Collections;

public class WaitFadeDestroy : MonoBehaviour {
	public float lifeTime;
	public float fadeTime;
	
	Renderer[] rens;
	// Use this for initialization
	void Start () {
		rens = GetComponentsInChildren<Renderer>();
		StartCoroutine(WaitAndDestroy());
	}
	
	IEnumerator WaitAndDestroy(){
		yield return new WaitForSeconds(lifeTime);
		foreach (Renderer ren in rens) {
			FadeOutObject.DoFade(ren, fadeTime);
		}
		yield return new WaitForSeconds(fadeTime);
		//Waiting for fade out
		Destroy(gameObject);
	}
	
}
