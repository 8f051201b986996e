/*
 * After one frame, gathers the racer and player transforms, then pulses the light material by
 * scaling its starting color. Fade moves a stored brightness toward a target value. PulseLights
 * alternates fades to 1 and to 0.5 without end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UFO : MonoBehaviour {
	public Renderer lights;
	public ParticleRenderer electricity;
	public float fadeTime = 2;
	
	Material material;
	
	List<Transform> cars;	
	Transform trans;
	
	bool fading;
	Color startColor;
	float baseAlpha;
	float remaining;
	
	IEnumerator Start() {
		// The component stays disabled until the car list is filled.
		enabled = false;
		material = lights.material;
		startColor = Utils.GetColor(material);
		yield return null;
		
		cars = new List<Transform>();
		GameObject[] opponents = GameObject.FindGameObjectsWithTag("Racer");
		GameObject player = GameObject.FindWithTag("Player");
		foreach (GameObject go in opponents) {
			cars.Add(go.transform);
		}
		
		cars.Add(player.transform);
		enabled = true;
		
		// Multiplying the color by zero starts the lights fully dark.
		Utils.SetColor(material, startColor * 0);
		electricity.enabled = false;
		yield return new WaitForSeconds(Random.value * 1);
		StartCoroutine("PulseLights");
	}
	
	IEnumerator PulseLights() {
		yield return StartCoroutine("Fade", 1f);
		yield return StartCoroutine("Fade", .5f);
		StartCoroutine("PulseLights");		
	}
	
	void FadeLights(bool fadeIn) {
		if (fading) {
			StopCoroutine("Fade");
		}
		
		StopCoroutine("Fade");
		StartCoroutine("Fade", (fadeIn) ? 1f : 0f);		
	}
	
	IEnumerator Fade (float fadeTo)
	{
		fading = true;
		float src = baseAlpha;
		float cur = baseAlpha;
		float dst = fadeTo;
		
		// remaining holds the unused part of fadeTime, so a fade that starts partway through runs
		// only for the time left. After a finished fade, remaining is zero and the full fadeTime
		// is used.
		Timer timer = new Timer(fadeTime - remaining);
		while (timer) {
			cur = Mathf.Lerp(src, dst, timer.progress);
			Utils.SetColor(material, startColor * cur);
			baseAlpha = cur;
			remaining = fadeTime - fadeTime * timer.progress;
			yield return null;
		}
		
		remaining = 0;
		Utils.SetColor(material, startColor * fadeTo);
		fading = false;
	}
}
