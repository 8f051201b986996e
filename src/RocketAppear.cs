/*
 * Keeps the object's mesh renderers hidden for 0.3 seconds after start. Vanish spawns a vanish
 * effect beside the object, hides it 0.3 seconds later and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RocketAppear : MonoBehaviour {
	public GameObject vanishPrefab;
	
	List<Renderer> rens;
	
	
	IEnumerator Start () {
		// Only MeshRenderers in the hierarchy are collected, and VanishImpl relies on this list,
		// so Start must have run first.
		rens = new List<Renderer>(GetComponentsInChildren<MeshRenderer>());
		foreach (Renderer r in rens)
			r.enabled = false;
		yield return new WaitForSeconds(0.3f);
		foreach (Renderer r in rens)
			r.enabled = true;
	}
	
	/// <summary>
	/// Returning the Coroutine lets a caller yield on it until the object is gone.
	/// </summary>
	public Coroutine Vanish () {
		return StartCoroutine("VanishImpl");
	}
	
	
	IEnumerator VanishImpl () {
		GameObject go = Instantiate(vanishPrefab, transform.position, Quaternion.identity) as GameObject;
		// The effect takes the same parent, so it stays in place when this object is destroyed.
		go.transform.parent = transform.parent;
		yield return new WaitForSeconds(0.3f);
		foreach (Renderer r in rens)
			r.enabled = false;
		Destroy(gameObject);
	}
}
