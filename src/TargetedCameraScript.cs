using UnityEngine;

/// <summary>
/// Cameras that track a target.
/// </summary>
public abstract class TargetedCameraScript : CameraScript {
	/// <summary>
	/// A plain backing field that subclasses read as the tracked target.
	/// </summary>
	Transform _target;
	public Transform target {
		get { return _target; }
		set { _target = value; }
	}		
}
