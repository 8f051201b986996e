using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Performs a camera shake. Call <see cref="Shake"/> to perform one.
/// </summary>
public class CameraShaker : MonoBehaviour
{
	private const float shakeAmplitude 	= 0.7f;
	private const float shakeDuration	= 0.4f;
	float shakeMagnitude;
	public int shocks = 5; 
	
	/// <summary>
	/// Performs a camera shake.
	/// </summary>
	/// <param name='power'>
	/// How strong the shake should be.
	/// </param>	
	public void Shake(float power) {
		StartCoroutine(ShakeIt(power));	
	}
	
	IEnumerator ShakeIt(float power) {
		float startTime = Time.time;
		// The shake lasts 0.4 seconds. The square wave gives shocks pulses over that time, and a
		// linear fade takes it to zero at the end.
		while(Time.time - startTime < shakeDuration) {
			shakeMagnitude = shakeAmplitude
				* power
				* Utils.SquareWave((Time.time-startTime)/(shakeDuration)*shocks) 
				* (1 - (Time.time-startTime) / (shakeDuration));
			
			// Yielding any value waits one frame. A newer shake overwrites shakeMagnitude while
			// both run.
			yield return 1;
		}
		
		shakeMagnitude = 0; 
	}
	
	public Vector3 GetOffset() {
		// The offset is only along the camera's down axis, scaled by the current magnitude.
		return -transform.up * shakeMagnitude;
	}
}
