/*
 * Scrolls the renderer's main texture downward by speed units per second, every frame, for as long
 * as the object lives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RocketEffect : MonoBehaviour {
	public float speed = 0.6f;

	
	void Start () {
		StartCoroutine("Animate", renderer);
	}
	
	
	IEnumerator Animate (Renderer r) {
		// Accessing material gives this renderer its own material instance, so the scrolling
		// affects no other objects.
		Material m = r.material;
		while (true) {
			m.mainTextureOffset += new Vector2(0, -speed * Time.deltaTime);
			yield return null;
		}
	}
}
