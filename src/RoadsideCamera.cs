/*
 * Maps controlType to a camera component type and, in Awake, adds that component and stores it in
 * myScript. Only StationaryFollow is mapped, so any other type adds nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadsideCamera : MonoBehaviour 
{
	public CameraControlType controlType;
	
	public CameraScript myScript;
	
	Dictionary<CameraControlType, System.Type> cameraControls;
	
	public GameObject target
	{
		get
		{
			return _target;
		}
		set
		{
			_target = value;
		}
	}
	GameObject _target;
	
	void Awake () 
	{
		cameraControls = new Dictionary<CameraControlType, System.Type>();
		
		cameraControls.Add(CameraControlType.StationaryFollow, typeof(CameraStationaryFollow));
		
		GetCameraScript(controlType); 
	}
	
	
	public void GetCameraScript(CameraControlType ctype)
	{
		if(cameraControls.ContainsKey(ctype))
		{
			// Each call adds a new component, so calling it twice leaves two on the object.
			myScript = (CameraScript)gameObject.AddComponent(cameraControls[ctype]);
		}
	}
}
