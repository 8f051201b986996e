/*
 * Puts the camera at the target plus offset, measured in the target's own axes, and looks back
 * along that offset toward the target.
 */
using UnityEngine;

public class CameraMountedFacing : TargetedCameraScript 
{
	public Vector3 offset = Vector3.zero;

	public override void GetPositionAndLookVector(ref Vector3 p, ref Vector3 f)
	{
		// Set the position of the camera
		p = target.position;
		
		f = Vector3.zero;
		
		f -= offset.x * target.right;
		f -= offset.y * target.up;
		f -= offset.z * target.forward;
		
		p -= f;
	}
}
