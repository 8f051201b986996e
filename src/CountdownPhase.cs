using UnityEngine; //for MonoBehaviour class
using System.Collections; //for IEnumerator interface

/// <summary>
/// Shows the start lights, beeps three times, then completes on the high beep.
/// </summary>
public class CountdownPhase : LevelPhase {
	public string lowBeepSoundID = "startbeeplow";
	public string highBeepSoundID = "startbeephigh";
	public float timeBetweenBeeps = 1; //between beeps
	public float timeBeforeRemove = 1; //after go beep

	public CameraSwitchType cut;
	public EasingType easingType;

	private ManagedClip lowBeepSound;
	private ManagedClip highBeepSound;

	public StartLightSet startLightSet; //an animated rig for the start lights
	public CameraFollowPlayer cameraScript; //a camera script that follows the player
	public float cutDuration = 1f; //in case the we are using a crossfade
	private CameraControl cameraControl; //main camera controller

	public override void OnActivate () {
		cameraControl = Camera.main.GetComponent<CameraControl>(); //get camera controller

		if(cut == CameraSwitchType.crossfade) {
			cameraControl.CrossFadeTo(cameraScript, cutDuration, easingType);
		} else {
			cameraControl.HardSwitchTo(cameraScript);
		}
		StartCoroutine("StartProcedure");

		HUD.show = true;
		GameObject.FindGameObjectWithTag("Controls").GetComponent<Controls>().ShowControls(false);
	}

	IEnumerator StartProcedure() {
		//move them to a respectable location near the player relative to the camera
		Transform playerTrans = GameObject.FindWithTag("Player").transform;
		Transform lights = startLightSet.transform;
		// Ten units ahead of the player and five units up, in the player's own space.
		Vector3 offset = new Vector3(0, 5, 10);
		lights.position = playerTrans.position + playerTrans.TransformDirection(offset);
		lights.rotation = playerTrans.rotation;

		lowBeepSound = ManagedAudio.GetClip(lowBeepSoundID);
		highBeepSound = ManagedAudio.GetClip(highBeepSoundID);

		while(cameraControl.crossfading) yield return null; //can't do this too soon or it will collide with the initialization
		yield return startLightSet.TweenIn();
		StartCoroutine("CountDown");
	}

	IEnumerator CountDown() {
		int countdown = 3;
		while(countdown > 0) {
			startLightSet.NextLight();
			
			if(countdown > 0) {
				lowBeepSound.PlayOnce();
			}

			yield return new WaitForSeconds(timeBetweenBeeps);
			countdown--;
		}
		startLightSet.LightAll();
		highBeepSound.PlayOnce();
		// The race unlocks on the go beep, and the lights are removed timeBeforeRemove seconds
		// later.
		completed = true;
		yield return new WaitForSeconds(timeBeforeRemove);
		startLightSet.TweenOut();
	}
}
