/*
 * Passes this renderer's visibility callbacks on to a FaceCamera script, so that script can react
 * to whether this renderer is seen.
 */
using UnityEngine;

public class CrowdRendererVisible : MonoBehaviour {
	
	public FaceCamera faceCameraScript;
	
	void OnBecameVisible () {
		faceCameraScript.BecameVisible();
	}
	void OnBecameInvisible () {
		faceCameraScript.BecameInvisible();
	}
}
