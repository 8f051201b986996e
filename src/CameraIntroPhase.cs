using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Plays the intro camera shots in order, and any key skips straight to the last shot.
/// </summary>
public class CameraIntroPhase : LevelPhase {
	public List<CameraPanToTarget> scripts; //an ordered list of the camera animations needed for the intro
	public bool blockPause = true;
	public string introSoundID = "raceintrostereo";
	public bool allowLengthNormalization = true;

	private ManagedClip introSound;
	private AudioSource introSoundSource;
	private CameraControl cameraControl; //main camera controller
	private int index; //of current frame
	private HUDGUI hudGUI; //main hud
	private CameraScript currentScript;

	public override void OnActivate () {
		Fader.Maxxed();
		hudGUI = GameObject.FindWithTag("HUD").GetComponent<HUDGUI>();
		hudGUI.showOverview = true;

		cameraControl = Camera.main.GetComponent<CameraControl>(); //get camera controller

		introSound = ManagedAudio.GetClip(introSoundID);
		introSoundSource = introSound.PlayOnce();

		// The last shot is left out of the total because it is held until the phase ends.
		float songLength = introSound.clip.length;
		float sequenceLength = 0;
		for(int i = 0; i < scripts.Count - 1; i++) { //note the -1, we don't count the last one
			sequenceLength += scripts[i].tweenTime + scripts[i].waitTime;
		}
		// The gaps are stretched only when they differ by over a second, e.g. a 20 s song with 16
		// s of shots gives factor 1.25.
		if(Mathf.Abs(songLength - sequenceLength) > 1f && allowLengthNormalization) {
			float factor = songLength / sequenceLength;
			for(int i = 0; i < scripts.Count - 1; i++) { //note the -1, we don't count the last one
				CameraPanToTarget c = scripts[i];
				c.durationFactor = factor;
			}
		}
			

		if(scripts != null && scripts.Count > 0) { //make sure there are elements in list
			currentScript = scripts[0]; //assign current to the first element
			// A disabled component still sets currentScript, so OnFailure has a shot to cancel.
			if(enabled) {
				cameraControl.HardSwitchTo(currentScript); //start the intro
				currentScript.SendMessage("OnSelected", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		Fader.FadeIn(1f);
	}

	public void NextFrame(CameraSwitchType cut) {
		NextFrame(cut, 1);
	}

	public void NextFrame(CameraSwitchType cut, float duration) {
		NextFrame(cut, duration, EasingType.none);
	}

	/// <summary>
	/// Moving past the last shot sets completed once, and any later call returns early.
	/// </summary>
	public void NextFrame(CameraSwitchType cut, float duration, EasingType easing) {
		index++; //increment the frame
		// A skip finishes the phase through the completed setter, so the unlocks list also runs
		// after a failure.
		if(failed) {
			completed = true;
		}
		if(completed || failed) {
			return;
		}

		if(index <= scripts.Count - 1) {
			currentScript = scripts[index];
			if(cut == CameraSwitchType.hard) {
				cameraControl.HardSwitchTo(currentScript);
			} else { //CROSSFADE
				cameraControl.CrossFadeTo(currentScript, duration, easing);
			}
			currentScript.SendMessage("OnSelected", null, SendMessageOptions.DontRequireReceiver);
		} else if(index == scripts.Count) {
			completed = true; //indicate that we finished one cycle
		}
	}

	public override void OnFailure() {
		currentScript.SendMessage("OnCancel", null, SendMessageOptions.DontRequireReceiver);
		// On a skip the camera jumps to the final shot, which is the one later phases take over
		// from.
		currentScript = scripts[scripts.Count -1];
		currentScript.SendMessage("OnSelected", null, SendMessageOptions.DontRequireReceiver);
		cameraControl.HardSwitchTo(currentScript);
		introSound.channel.FadeSingleSource(introSound, introSoundSource, 0, 1);
		StartCoroutine("WaitAndUnblockPause");
	}

	public override void OnCompleted() {
		StartCoroutine("WaitAndUnblockPause");
	}

	/// <summary>
	/// The short wait lets the key press that skipped the intro pass before pausing is allowed
	/// again.
	/// </summary>
	IEnumerator WaitAndUnblockPause() {
		if(blockPause) {
			yield return new WaitForSeconds(0.1f);
			blockPause = false; //lift the ban on pausing the intro cinematic
		}
	}
	
	public override void OnDeactivate () {
		hudGUI.showOverview = false;
	}

	public void Skip() {
		failed = true;
	}

	void Update() {
		// Input is ignored once the last shot is showing, so a key press there cannot fail the
		// phase.
		if(!running || completed || failed || (currentScript == scripts[scripts.Count - 1] && scripts.Count > 1)) { //if the master is disabled, finished already, or was cancelled
			return;
		}
		if(Input.anyKeyDown) { //cancel if there is input
			Skip();
		}
	}
}
