/*
 * Editor helper: ticking rotate in the inspector randomizes every descendant's yaw, uniform scale
 * and, when materials are listed, material. OnDrawGizmos runs it once and then clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotateAndScaleBushes : MonoBehaviour {
	public bool rotate;
	public float minimumScale = 0.8f, maximumScale = 1.2f;
	public List<Material> materials;
	
	void Rotate () {
		Transform[] childTransforms = GetComponentsInChildren<Transform>();
		foreach (Transform childTransform in childTransforms) {
			// GetComponentsInChildren includes this transform itself, so it is skipped and only
			// descendants at any depth change.
			if (childTransform != transform) {
				Vector3 euler = childTransform.rotation.eulerAngles;
				// The integer overload returns whole degrees from 0 to 179.
				euler.y = Random.Range(0, 180);
				childTransform.eulerAngles = euler;
				
				// Uniform scale spread evenly between the limits; with the defaults, Random.value
				// 0.5 gives 1.0.
				float scale = minimumScale + Random.value*(maximumScale - minimumScale);
				childTransform.localScale = new Vector3(scale, scale, scale);
				
				Renderer r = childTransform.GetComponent<Renderer>();
				if (r != null && materials.Count > 0)
					r.material = Utils.PickRandom(materials);
			}
		}
	}
	
	void OnDrawGizmos () {
		if (rotate) {
			Rotate();
			rotate = false;
		}
	}
}
