/*
 * Runs a timed poison effect on the camera: four coroutines pulse color correction, motion blur
 * and field of view for the given duration and switch on a reverb filter, then each eases back.
 * DoPoisonEffect stops each coroutine by name before starting it, so a repeated call restarts the
 * effect instead of stacking copies.
 */
using UnityEngine;
using System.Collections;

public class PoisonCamEffect : MonoBehaviour
{
	public ColorCorrectionEffect colorCorrection;
	public MotionBlur motionBlur;
	public AudioReverbFilter soundEffect;

	public void DoPoisonEffect(float duration){
		StopCoroutine("DoLerpFOV");
		StartCoroutine("DoLerpFOV", duration);

		StopCoroutine("DoMotionBlur");
		StartCoroutine("DoMotionBlur", duration);

		StopCoroutine("DoColorCorrection");
		StartCoroutine("DoColorCorrection", duration);

		StopCoroutine("DoSoundEffect");
		StartCoroutine("DoSoundEffect", duration);
	}

	IEnumerator DoSoundEffect(float effectDuration){
		soundEffect.enabled = true;
		yield return new WaitForSeconds(effectDuration);
		soundEffect.enabled = false;
	}

	IEnumerator DoColorCorrection (float effectDuration) {
		//Up
		Timer t = new Timer(effectDuration);
		Timer fadeTimer = new Timer(1);
		while (t){
			// PingPong(Time.time * 0.5, 1) sweeps 0 to 1 and back every 4 seconds, so the value
			// pulses between 0.5 and 1, scaled in by fadeTimer over the first second.
			colorCorrection.lerp = Mathf.Lerp(0.5f, 1f, Mathf.PingPong(Time.time * 0.5f, 1f)) * fadeTimer.progress;
			yield return null;
		}

		//Down
		float currentLerp = colorCorrection.lerp;
		fadeTimer = new Timer(1);
		while (fadeTimer) {
			colorCorrection.lerp = Mathf.Lerp(currentLerp, 0, fadeTimer.progress);
			yield return null;
		}

		colorCorrection.lerp = 0;
	}

	IEnumerator DoMotionBlur(float effectDuration){
		motionBlur.enabled = true;

		//Up
		Timer t = new Timer(effectDuration);
		Timer fadeTimer = new Timer(1);
		while (t) {
			motionBlur.blurAmount = Mathf.SmoothStep(0.5f, 0.8f, Mathf.PingPong(Time.time * 0.5f, 1f)) * fadeTimer.progress;
			yield return null; 
		}

		//Down
		float currentBlur = motionBlur.blurAmount;
		fadeTimer = new Timer(1);
		while (fadeTimer) {
			motionBlur.blurAmount = Mathf.Lerp(currentBlur, 0, fadeTimer.progress);
			yield return null; 
		}

		motionBlur.enabled = false;
	}

	IEnumerator DoLerpFOV(float effectDuration) {
		var cam = Camera.main;
		var chachedFOV = cam.fov;

		Timer t = new Timer(effectDuration);
		Timer fadeInTimer = new Timer(0.5f);

		while (t) {
			cam.fov = Mathf.Lerp(chachedFOV, Mathf.SmoothStep(50, 70, Mathf.PingPong(Time.time * 0.5f, 1f)), fadeInTimer.progress);
			yield return null;
		}

		var currentFOV = cam.fov;

		var fovDif = chachedFOV - currentFOV;

		// Returns to the cached field of view at 25 degrees per second, so going from 68 back to
		// 60 takes 0.32 seconds.
		t = new Timer(Mathf.Abs(fovDif) / 25);
		
		while (t) {
			cam.fov = Mathf.Lerp(currentFOV, chachedFOV, t.progress);
			yield return null;
		}

		cam.fov = chachedFOV;
	}
}
