using UnityEngine;

/// <summary>
/// Camera spot that does not move over time.
/// </summary>
public class CameraFixedSpot : CameraScript {
	Vector3 pos;
	Vector3 fwd;
	
	/// <summary>
	/// The pose is captured once in Awake; moving the object later has no effect.
	/// </summary>
	void Awake() {
		pos = transform.position;
		fwd = transform.forward;
	}
	
	override public void GetPositionAndLookVector(ref Vector3 p, ref Vector3 f) {
 		p = pos;
		f = fwd;
	}
}
