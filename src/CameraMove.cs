using UnityEngine;

/// <summary>
/// Moves the camera to follow a given path.
/// </summary>
public class CameraMove : CameraScript {
	public Transform path;
	public Transform player;
	float distance;
	public float heightFraction = 0.75f;				//How high the camera location should be relative to the route
	public float widthFraction = 0.55f;					//How wide the camera location should be relative to the route
	
	void Start() {
		// The initial local z is the distance kept ahead along the path.
		distance = transform.localPosition.z;
	}
	
	/// <summary>
	/// Only pos is set here; the look vector passed in is left unchanged.
	/// </summary>
	public override void GetPositionAndLookVector (ref Vector3 pos, ref Vector3 fwd)
	{
		Vector3 dist			= (player.position - path.position);
		Vector3 projectedHeight	= Vector3.Project(dist, transform.up);
		Vector3 projectedWidth	= Vector3.Project(dist, transform.right);
		
		// Follows the player's offset from the path, scaled by 0.55 sideways and 0.75 upwards,
		// plus a fixed distance along the path.
		pos						= path.position + projectedWidth * widthFraction + projectedHeight * heightFraction + path.forward * distance; 
	}
}
