using UnityEngine;
using System.Collections;

/// <summary>
/// Handles camera cut as well as cross fading between different scripts.
/// </summary>
public class CameraControl : MonoBehaviour {
	
	public CameraScript startScript;
	public CameraScript activeScript;
	/// <summary>
	/// Assigning through cam mirrors the script into activeScript so it shows in the inspector.
	/// </summary>
	CameraScript _cam;
	CameraScript cam {
		get { return _cam; }
		set { 
			_cam = value; 
			activeScript = _cam;
		}
	}
	
	public CameraScript currentScript {
		get { return cam; }
	}
	
	CameraScript xFader;
	float xFadeFrac;
	CameraShaker shaker;
	public bool _fading;
	public bool crossfading {
		get { return _fading; }
	}
	private EasingType easingType;
	
	IEnumerator Start () {
		shaker = GetComponent<CameraShaker>();
		
		if (startScript == null) {
			// With no start script set, the first enabled child is used.
			CameraScript[] cams = GetComponentsInChildren<CameraScript>();
			foreach (CameraScript c in cams) {
				if (c.enabled) {
					cam = c;
					break;
				}
			}
		}
		else {
			cam = startScript;
		}
		
		//I use this to find the camera follwing LookAt scripts
		cam.SendMessage("OnSelected", null, (SendMessageOptions.DontRequireReceiver));
		
		yield break;	
	}
	
	/// <summary>
	/// Perform an instantaneous camera switching.
	/// </summary>
	/// <param name='c'>
	/// Camera script to switch to.
	/// </param>
	public void HardSwitchTo(CameraScript c) {
		// Any running fade is stopped first; otherwise XFade would later overwrite cam with its
		// own target.
		CancelCrossFade();
		cam = c;
	}
	
	/// <summary>
	/// Cancels the active cross fade.
	/// </summary>
	void CancelCrossFade() {
		StopCoroutine("XFade");
		_fading = false;
		xFadeFrac = 0;	
	}
	
	//Uses EasingType.none
	public Coroutine CrossFadeTo(CameraScript c, float duration) {
		return CrossFadeTo(c, duration, EasingType.none);
	}
	
	/// <summary>
	/// Fades to another camera target.
	/// </summary>
	/// <param name='c'>
	/// Camera script.
	/// </param>
	/// <param name='duration'>
	/// Duration of the fade.
	/// </param>
	/// <param name='easeType'>
	/// A type of easing function to determine the change over time (Quadratic/Cubic, Linear, etc.)
	/// </param>
	public Coroutine CrossFadeTo(CameraScript c, float duration, EasingType easeType) {
		// The target is stored before cancelling; CancelCrossFade does not clear xFader, so the
		// new target survives.
		xFader = c;	
		CancelCrossFade();
		easingType = easeType;
		_fading = true;
		// Started by name so CancelCrossFade can stop it with StopCoroutine("XFade").
		return StartCoroutine("XFade", duration);
	}
	
	/// <summary>
	/// Implementation to fade between camera targets.
	/// </summary>
	/// <param name='duration'>
	/// Duration of the fade.
	/// </param>
	IEnumerator XFade(float duration) {
		Timer timer = new Timer(duration);
		
		while(timer) {
			_fading = true;
			// Values from 0 to 1 blend from cam towards xFader. An unknown easing type falls back
			// to linear.
			float easedValue = timer.progress;
			switch(easingType) {
			case EasingType.none:
				easedValue = timer.progress;
				break;
			case EasingType.easeIn: 
				easedValue = EasingFunction.easeIn.Ease(timer.progress);
				break;
			case EasingType.easeOut: 
				easedValue = EasingFunction.easeOut.Ease(timer.progress);
				break;
			case EasingType.easeInOut: 
				easedValue = EasingFunction.easeInOut.Ease(timer.progress);
				break;
			case EasingType.easeInOutMild: 
				easedValue = EasingFunction.easeInOutMild.Ease(timer.progress);
				break;
			}			
			
			xFadeFrac = easedValue;
			yield return null;
		}
		// The fraction is reset before handing over, so the next frame reads only the new cam with
		// no blend.
		xFadeFrac = 0;
		cam = xFader;
		xFader = null;
		_fading = false;
	}
	
	/// <summary>
	/// Occurs every frame after all Updates are completed. Determines the position and look direction of the camera.
	/// </summary>
	void LateUpdate () {
		Vector3 position 	= transform.position;
		Vector3 lookVector	= transform.forward;
		
		// A fraction of exactly 0 means no fade is running. Fades also start at 0, so the first
		// frame shows only the old camera.
		if (xFadeFrac == 0) {
			// Scripts receive the current transform as a default and can leave either value
			// unchanged.
			cam.GetPositionAndLookVector(ref position, ref lookVector);				
		}
		else {
			Vector3 position2	= position;
			Vector3 lookVector2	= lookVector;
			
			cam.GetPositionAndLookVector(ref position, ref lookVector);
			xFader.GetPositionAndLookVector(ref position2, ref lookVector2);
			
			position 	= Vector3.Lerp(position, 	position2, 	xFadeFrac);
			lookVector 	= Vector3.Lerp(lookVector, 	lookVector2, xFadeFrac);
		}
		
		if (shaker) {      
			Vector3 offset       = shaker.GetOffset();
			position += offset;
		}				
		transform.position	= position;
		
		// A zero look vector would give an undefined rotation, so the previous facing is kept.
		if(lookVector.magnitude != 0) {
			transform.forward 	= lookVector;
		}
		
	}
}
