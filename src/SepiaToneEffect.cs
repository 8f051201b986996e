/*
 * Blends a sepia tint over the rendered image by the blend amount, fading it in or out over time.
 * Turning it on enables the component and fades to 1. Turning it off fades to 0 and then disables
 * the component, so no image pass runs while it is off.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Sepia Tone")]
public class SepiaToneEffect : ImageEffectBase {
    public Vector4 sepiaColor = new Vector4(0.191f, -0.054f, -0.221f, 0);
	public float fadeInTime = .5f, fadeOutTime = .5f;
	float blend;
	
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetFloat("_Blend", blend);
		material.SetVector("_Color", sepiaColor);
		Graphics.Blit(source, destination, material);
	}
	
	bool _showEffect = false;
	public bool showEffect {
		get {
			return _showEffect;
		}
		set {
			// Setting the same value again does nothing, so a fade in progress is not restarted.
			if (value != _showEffect) {
				_showEffect = value;
				if (_showEffect) {
					SwitchOn();
				} else {
					SwitchOff();
				}
			}
		}
	}
	
	public void SwitchOn () {
		enabled = true;
		// Stopping every coroutine cancels a pending FadeOut, so a quick off-on sequence cannot
		// disable the component after it was switched back on.
		StopAllCoroutines();
		StartCoroutine(FadeTo(1, fadeInTime));
	}
	
	public void SwitchOff () {
		StopAllCoroutines();
		StartCoroutine(FadeOut());
	}
	
	System.Collections.IEnumerator FadeOut () {
		yield return StartCoroutine(FadeTo(0, fadeOutTime));
		enabled = false;
	}
	
	System.Collections.IEnumerator FadeTo (float to, float duration) {
		float from = blend;
		// Duration scales with the remaining distance: fading in from 0.4 with fadeInTime 0.5
		// takes 0.6 × 0.5 = 0.3 seconds.
		Timer timer = new Timer(Mathf.Abs(to - from) * duration);
		while (timer) {
			blend = Mathf.Lerp(from, to, timer.progress);
			yield return null;
		}
		// Sets the exact target after the loop, whatever the last progress value was.
		blend = to;
	}
}
