/*
 * Drives a row of start lights. Awake raises each light by verticalOffset and hides it, TweenIn
 * shows them and drops them one after another, NextLight lights them in order, and TweenOut
 * bounces all of them away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartLightSet : MonoBehaviour {
	public List<StartLight> lights;
	public float verticalOffset = 8;
	/// <summary>
	/// Starts at -1 so that the first NextLight call lights index 0.
	/// </summary>
	int currentLight = -1;

	void Awake() {
		foreach(StartLight light in lights) {
			light.transform.position += light.transform.up * verticalOffset;
		}
		
		SetVisible(false);
	}
	
	public void TweenOut() {
		for(int i = 0; i < lights.Count; i++) {
			StartLight light = lights[i];
			light.BounceOut(verticalOffset * 5f);
		}		
	}
	
	public Coroutine TweenIn() {
		return StartCoroutine("TweenInImpl");		
	}
	
	IEnumerator TweenInImpl() {
		SetVisible(true);
		
		for(int i = 0; i < lights.Count; i++) {
			StartLight light = lights[i];
			light.BounceIn(verticalOffset);
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(0.2f);
		
	}
	
	public void NextLight() {
		currentLight++;
		lights[currentLight].SetLights(true);
	}
	
	public void LightAll() {
		foreach(StartLight light in lights) {
			light.ShowGreen();
		}
	}
					
	void SetVisible(bool on) {
		foreach(StartLight light in lights) {
			Renderer[] renderers = light.GetComponentsInChildren<Renderer>();
			foreach(Renderer ren in renderers) {
				ren.enabled = on;
			}
			// The flares get the opposite of the visibility state given to the light's renderers.
			light.SetLights(!on);
		}		
	}
}
