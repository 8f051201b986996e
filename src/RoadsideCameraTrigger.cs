using UnityEngine;

public class RoadsideCameraTrigger : MonoBehaviour 
{
	public CameraSwitchType cut = CameraSwitchType.hard;
	public EasingType easingType = EasingType.none;
	public TargetedCameraScript myCamera;
	public TargetedCameraScript alternative;
	public float cutDuration = 1f;
	
	void OnTriggerEnter (Collider other)
	{
	
		// Acts only after the race finishes or in forced spectator mode, and while the main camera is on
		// (the highscore table over the results turns it off).
		if(!(RacePhase.finished || ToggleSpectatorView.forcedSpectator) || Camera.main == null)
			return;
		
		GameObject car = other.gameObject;
		
		CameraTargets targets = Camera.main.GetComponent<CameraTargets>();
		CameraControl control = Camera.main.GetComponent<CameraControl>();
		
		bool triggered = false;
		bool force = false;
		
		if(car.transform == targets.currentTarget)
			triggered = true;
		else if(car.transform == targets.desiredTarget)
		{
			triggered = true;
			force = true;
			targets.currentTarget = targets.desiredTarget;
			targets.desiredTarget = null;
		}
		
		
		if(triggered)
		{
			VehicleSetup setup = car.GetComponent<VehicleSetup>();
			// Remote-controlled cars are ignored.
			if(setup.controlType == CarControlType.Remote)
				return;
			
			TargetedCameraScript chosen = myCamera;
			// An even chance of using the alternative camera.
			if(alternative != null && Random.value < 0.5f)
				chosen = alternative;
			
			chosen.target = car.transform;
			// Lets pan cameras reset and start before being shown.
			chosen.SendMessage("OnSelected", null, SendMessageOptions.DontRequireReceiver);
			if(cut == CameraSwitchType.hard || force)
				control.HardSwitchTo(chosen);
			else
				control.CrossFadeTo(chosen, cutDuration, easingType);
		}
	}
	
	void OnDrawGizmosSelected()
	{
		if(alternative != null)
		{
			Gizmos.color = Color.cyan;
			Gizmos.DrawLine(transform.position, alternative.transform.position);
		}
		
		if(myCamera != null)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(transform.position, myCamera.transform.position);
		}
	}
}
