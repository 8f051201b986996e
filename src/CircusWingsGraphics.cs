/*
 * Shows and animates a set of wing models. Awake hides every child renderer. Activate shows them,
 * plays the fold clip forward on every child Animation, then switches to the fly clip. Deactivate
 * stops flying, plays the fold clip backwards and hides the renderers once it reaches the start.
 * The child Animation and Renderer arrays are looked up on first use and then cached, so children
 * added later are not included. Both sequences run as coroutines started by name so that they can
 * be stopped by name.
 */
using UnityEngine;
using System.Collections;

public class CircusWingsGraphics : MonoBehaviour {
	
	public string foldAnim = "foldout";
	public string flyAnim = "fly";
	public float foldOutAnimSpeed = 1f;
	
	private Animation[] _animations;
	private Animation[] animations {
		get {
			if (_animations == null)
				_animations = GetComponentsInChildren<Animation>();
			return _animations;
		}
	}
	
	private Renderer[] _renderers;
	private Renderer[] renderers {
		get {
			if (_renderers == null)
				_renderers = GetComponentsInChildren<Renderer>();
			return _renderers;
		}
	}
	
	private bool graphicsEnabled {
		set {
			foreach (Renderer r in renderers) {
				r.enabled = value;
			}
		}
	}
	
	private void DoForAll(System.Action<Animation> action) {
		foreach (Animation anim in animations) {
			action(anim);
		}
	}
	
	// Use this for initialization
	private void Awake () {
		graphicsEnabled = false;
	}
	
	public void Activate () {
		graphicsEnabled = true;
		
		// Stopping by name first restarts the fold-out from the beginning on repeated calls, and
		// cuts short a fold-in that would hide the wings after it.
		StopCoroutine("DoEnd");
		StopCoroutine("DoBegin");
		StartCoroutine("DoBegin");
	}
	
	private IEnumerator DoBegin () {
		DoForAll(delegate(Animation anim) {
			anim[foldAnim].normalizedTime = 0;
			anim[foldAnim].speed = foldOutAnimSpeed;
			anim.Play(foldAnim);
		});
		
		// Completion is read from the first child Animation alone; the others were started at the
		// same time and speed.
		while (animations[0][foldAnim].normalizedTime < 1) {
			yield return null;
		}
		
		DoForAll(delegate(Animation anim) {
			anim.Blend(foldAnim, 0);
		});
		
		DoForAll(delegate(Animation anim) {
			anim.Play(flyAnim);
			anim.Blend(flyAnim, 1);
		});
	}
	
	public void Deactivate () {
		// Restarting by name makes a repeated call begin the fold-in again from fully open.
		StopCoroutine("DoEnd");
		StartCoroutine("DoEnd");
	}
	
	private IEnumerator DoEnd () {
		
		DoForAll(delegate(Animation anim) {
			anim.Stop(flyAnim);
		});
		
		DoForAll(delegate(Animation anim) {
			// The fold-in starts at the clip's end and runs at negative speed, so the fold-out
			// plays in reverse down to time 0.
			anim[foldAnim].normalizedTime = 1;
			anim[foldAnim].speed = -foldOutAnimSpeed;
			anim.Play(foldAnim);
		});
		
		while (animations[0][foldAnim].normalizedTime > 0) {
			yield return null;
		}
		
		DoForAll(delegate(Animation anim) {
			anim.Stop();
		});
		
		// The renderers are hidden only after the fold-in finishes; Activate stops DoEnd so that
		// this step never runs over a new fold-out.
		graphicsEnabled = false;
	}
}
