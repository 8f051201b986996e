using UnityEngine;

/// <summary>
/// Performs fixed camera positioning for the end scene.
/// </summary>
public class CameraEndScene : CameraScript {
	public Transform cameraNode;		//Position of camera
	public Transform targetNode;		//What the camera looks at
	
	/// <summary>
	/// Always reports the fixed node and looks towards the target, whatever was passed in.
	/// </summary>
	override public void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 fwd) {
 		pos = cameraNode.position;
		fwd = targetNode.position - cameraNode.position;
	}
}
