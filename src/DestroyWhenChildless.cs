/*
 * A Start coroutine checks once per frame and destroys this GameObject through Utils.SafeDestroy
 * as soon as it has no children, which is on the first check if it starts with none.
 */
using UnityEngine;
using System.Collections;

public class DestroyWhenChildless : MonoBehaviour {
	
	IEnumerator Start () {
		var t = transform;
		while (t.childCount > 0) { yield return null; }
		Utils.SafeDestroy(gameObject);
	}
}
