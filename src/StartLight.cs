/*
 * Animates one start light dropping into view, or bouncing out and removing itself, and switches
 * its flare renderers and colors. Each bounce is two timed moves, a short dip followed by a longer
 * travel or the reverse. Each move ends by snapping to the exact end point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartLight : MonoBehaviour {
	public Renderer[] flares;
	public Renderer[] lightBulbs;
	
	void Start() {
		SetLights(false);		
	}
	
	public void BounceOut(float verticalOffset) {
		StartCoroutine("BounceOutImpl", verticalOffset);
	}
	
	IEnumerator BounceOutImpl (float verticalOffset)
	{
		Vector3 endPos = transform.position - transform.up;
		Timer timer = new Timer(0.1f);
		while(timer){
			// Lerping from the current position each frame covers a growing share of the remaining
			// distance, so the assignment after the loop is what lands exactly on endPos.
			transform.position = Vector3.Lerp(transform.position, endPos, Mathf.Pow(timer.progress, 1f));
			yield return null;
		}
		transform.position = endPos;
		
		endPos = transform.position + transform.up * verticalOffset;
		timer = new Timer(0.2f);
		while(timer){
			transform.position = Vector3.Lerp(transform.position, endPos, Mathf.Pow(timer.progress, 1f));
			yield return null;
		}
		transform.position = endPos;
		SetLights(false);
		Utils.SafeDestroy(gameObject);
	}
	
	public void BounceIn(float verticalOffset) {
		StartCoroutine("BounceInImpl", verticalOffset);
	}
	
	IEnumerator BounceInImpl (float verticalOffset)
	{
		// Dropping by verticalOffset plus one and then rising one gives a net descent of
		// verticalOffset: with 8, it goes down 9, up 1, for a net of 8 down.
		Vector3 endPos = transform.position - transform.up * (verticalOffset + 1);
		Timer timer = new Timer(0.2f);
		while(timer){
			transform.position = Vector3.Lerp(transform.position, endPos, Mathf.Pow(timer.progress, 1f));
			yield return null;
		}
		transform.position = endPos;
		
		endPos = transform.position + transform.up;
		timer = new Timer(0.1f);
		while(timer){
			transform.position = Vector3.Lerp(transform.position, endPos, Mathf.Pow(timer.progress, 1f));
			yield return null;
		}
		transform.position = endPos;
	}	
		
	public void SetLights(bool on) {
		foreach(Renderer ren in flares) {
			ren.enabled = on;
		}
	}
	
	public void ShowGreen() {
		SetLights(true);
		foreach(Renderer ren in flares) {
			Utils.SetColor(ren.material, Color.green);
		}
		foreach (Renderer ren in lightBulbs) {
			Utils.SetColor(ren.material, Color.green);
		}
	}
	
}
