/*
 * Holds a target object and the tag used to identify the main camera.
 */
using UnityEngine;

public class RoadsideCameraManager : MonoBehaviour 
{
	public GameObject target;
	
	public string mainCameraTag = "MainCamera";
	
	public void Start()
	{
		
	}
	
	public void SetTarget(GameObject tg)
	{
		
	}

	public void SetActiveCamera(Camera cam)
	{
		
	}
}
