/*
 * Mouse look for the camera. Each LateUpdate turns the forward by the mouse yaw about world up and
 * the mouse pitch about the camera's right axis, then clamps the result to 60 degrees from the
 * horizontal plane. The cursor is locked on start.
 */
using UnityEngine;

public class CameraLook : MonoBehaviour 
{
	
	public float mouseSensitivity = 5;
	
   public static Vector3 ProjectDirectionOntoPlane(Vector3 vector, Vector3 planeNormal)
    {
        Vector3 normalVector = Vector3.Project(vector, planeNormal);

        if (Mathf.Approximately(normalVector.magnitude, 0f)){

            return vector;
        }

        return vector - normalVector;
    }

    public static Vector3 ClampDirectionFromAxis(Vector3 dir, Vector3 axis, float maxAngle)
    {
        dir = dir.normalized;
        axis = axis.normalized;

        // detect whether we need to clamp direction
        var dirInPlane = ProjectDirectionOntoPlane(dir, axis).normalized;

		var ang = Vector3.Angle(dirInPlane, dir);
        if (ang > maxAngle){
            
            // The slerp fraction maxAngle/ang pulls the direction back to the limit: at 80 degrees
            // with a 60 limit, t = 0.75 leaves it 60 degrees from the plane.
            dir = Vector3.Slerp(dirInPlane, dir, maxAngle / ang);
        }
        return dir;
    }
	
	void Start () 
	{
		Screen.lockCursor = true;
	}
	
	void LateUpdate() 
	{
		float h = Input.GetAxis("Mouse X") * mouseSensitivity;
		float v = Input.GetAxis("Mouse Y") * mouseSensitivity;
		
		Vector3 newCameraForward = Quaternion.AngleAxis(h, Vector3.up) * transform.forward;
		newCameraForward = Quaternion.AngleAxis(-v, transform.right) * newCameraForward;
		
		transform.forward = ClampDirectionFromAxis(newCameraForward, Vector3.up, 60f);
	}
}
