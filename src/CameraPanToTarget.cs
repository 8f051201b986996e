/*
 * Camera shot within a CameraIntroPhase. When selected, it snaps back to its placed pose and eases
 * position and rotation to destination over tweenTime times durationFactor. It then waits
 * waitTime, also scaled, and asks the sequence to advance with a hard cut or a crossfade. The
 * panning flag stops a second pan from starting while one runs; OnCancel stops the pan and clears
 * the flag.
 */
using UnityEngine;
using System.Collections;

public class CameraPanToTarget : CameraScript
{
	public CameraSwitchType cut = CameraSwitchType.crossfade;
	public float crossfadeDuration = 1f;
	public Transform destination;
	public float waitTime;
	public float tweenTime = 2f;
	
	public EasingType easingType = EasingType.none;
	
	private Vector3 startPosition;
	private Vector3 destPosition;
	private Quaternion startRotation;
	private Quaternion destRotation;
	
	bool panning;
	
	CameraIntroPhase _sequence;
	public CameraIntroPhase sequence
	{
		set { _sequence = value; }
		get { return _sequence; }
	}
	
	float _durationFactor = 1f;
	public float durationFactor
	{
		get { return _durationFactor; }
		set { _durationFactor = value; }
	}
	
	private Transform _trans;
	public Transform trans
	{
		get
		{
			// Caches the transform on first use, so the property works even before Awake runs.
			if(_trans == null)
				_trans = transform;
			return _trans;
		}
	}
	
	void Awake () 
	{
		// The sequence is searched for in the parents; with none found, the shot still pans but
		// never advances anything.
		sequence = Utils.GetComponentInParents<CameraIntroPhase>(transform);
		startPosition = trans.position;
		startRotation = trans.rotation;
		// With no destination, the target pose equals the start pose, so the shot only waits.
		if(destination == null)
		{
			destPosition = startPosition;
			destRotation = startRotation;
		}
		else
		{
			destPosition = destination.position;
			destRotation = destination.rotation;
		}
	}
	
	void OnSelected()
	{
		trans.position = startPosition;
		trans.rotation = startRotation;
		StartCoroutine("PanToTarget");
	}
	
	void OnCancel()
	{
		StopCoroutine("PanToTarget");
		panning = false;
	}
	
	IEnumerator PanToTarget()
	{
		// A second OnSelected during a pan exits at once, and the first pan carries on.
		if(panning)
			yield break;
		panning = true;
		
		if(destination != null)
		{
			Timer timer = new Timer(tweenTime * durationFactor);
			while(timer)
			{
				
				// SmoothStep eases in and out; a progress of 0.25 gives 0.156.
				float ease = Mathf.SmoothStep(0f, 1f, timer.progress);
				
				trans.position = Vector3.Lerp(startPosition, destPosition, ease);
				trans.rotation = Quaternion.Lerp(startRotation, destRotation, ease);
				
				yield return null;
			}
		}
		else
		{
			// Still waits one frame, so the sequence advances no earlier than the next frame.
			yield return null;
		}
		
		if(waitTime > 0)
			yield return new WaitForSeconds(waitTime * durationFactor);
		
		if(sequence != null)
		{
			if(cut == CameraSwitchType.crossfade)
				sequence.NextFrame(cut, crossfadeDuration, easingType);
			else
				sequence.NextFrame(cut);
		}
		
		panning = false;
	}
	
	public override void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 forward)
	{
		pos = trans.position;
		forward = trans.forward;
	}
	
	void OnDrawGizmosSelected()
	{
		if(destination == null)
			return;
		
		Gizmos.color = Color.green;
		Gizmos.DrawLine(trans.position, trans.position + trans.up * 4f);
		Gizmos.DrawLine(destination.position, destination.position + destination.up * 4f);
		
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(trans.position, trans.position + trans.forward * 4f);
		Gizmos.DrawLine(destination.position, destination.position + destination.forward * 4f);
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(trans.position, 2f);
		Gizmos.DrawWireSphere(destination.position, 2f);
		Gizmos.DrawLine(trans.position, destination.position);
	}
}
