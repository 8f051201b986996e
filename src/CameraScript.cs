using UnityEngine;

/// <summary>
/// Camera scripts are used to send position and look information to the camera. These are attached to <see cref="CameraControl"/> as child objects.
/// </summary>
public abstract class CameraScript : MonoBehaviour {
	
	/// <summary>
	/// Implementation to ask for CameraScript object the camera's position and look vector.
	/// </summary>
	/// <param name='pos'>
	/// Position vector of the camera.
	/// </param>
	/// <param name='forward'>
	/// Look vector of the camera.
	/// </param>
	abstract public void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 forward);
	
	/// <summary>
	/// Implementation to ask for CameraScript object the camera's field of view.
	/// </summary>
	/// <param name='fov'>
	/// Field of view of the camera.
	/// </param>
	public virtual void GetFieldOfView(ref float fov) {
	}
}
