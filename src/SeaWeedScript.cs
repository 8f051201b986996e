/*
 * Draws a swaying strand as a LineRenderer with quads + 1 vertices from the base up to height.
 * Each vertex is pushed sideways along a sine wave that grows toward the tip. Vertices are updated
 * only between becoming visible and becoming invisible.
 */
using UnityEngine;
using System.Collections;

public class SeaWeedScript : MonoBehaviour {
	
	public int quads = 10;
	public float height = 3;
	public float amplitude = .7f;
	public float waves = 10;
	public float speed = .5f;
	float phase;
	
	LineRenderer ren;
	Transform cam, trans;
	
	public int vertexCount {
		get {
			return quads+1;
		}
	}
	
	void Start () {
		trans = transform;
		cam = Camera.main.transform;
		// A random starting phase per instance keeps neighbouring strands out of step.
		phase = Random.Range(0, 2*Mathf.PI);
		ren = GetComponent<LineRenderer>();
		ren.SetVertexCount(vertexCount);
	}
	
	void UpdateVertices () {
		for (int i = 0; i < vertexCount; i++) {
			ren.SetPosition(i, GetWidth(i)+GetHeight(i));
		}
	}
	
	Vector3 GetHeight (int idx) {
		// Evenly spaced heights: with quads 10 and height 3, vertex 5 sits at 1.5.
		return Vector3.Lerp(Vector3.zero, Vector3.up * height, ((float)idx)/((float)vertexCount-1));
	}
	
	Vector3 GetWidth (int idx) {
		float factor = (float)idx/((float)vertexCount-1);
		// Crossing the camera direction with up gives a horizontal axis facing sideways to the
		// viewer, so the sway always shows broadside.
		return Vector3.Cross(cam.position-trans.position, Vector3.up).normalized
					*  amplitude
					*  Mathf.Sin(phase + (factor + Time.time * speed) * waves)
					*  factor;
	}
	
	
	void OnBecameVisible () {
		StartCoroutine("Animate");
	}
	
	void OnBecameInvisible () {
		StopCoroutine("Animate");
	}
	
	IEnumerator Animate () {
		while (true) {
			UpdateVertices();
			yield return null;
		}
	}
}
