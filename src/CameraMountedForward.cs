/*
 * Puts the camera at the target plus offset, measured in the target's own axes, and looks along
 * the target's forward.
 */
using UnityEngine;

public class CameraMountedForward : TargetedCameraScript 
{
	public Vector3 offset = Vector3.zero;

	public override void GetPositionAndLookVector(ref Vector3 p, ref Vector3 f)
	{
		// Set the position of the camera
		p = target.position;
		
		p += offset.x * target.right;
		p += offset.y * target.up;
		p += offset.z * target.forward;
		
		f = target.forward;
	}
}
