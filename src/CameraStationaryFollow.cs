/*
 * Fixed camera that, once additive scene loading has finished, takes the Player as its target. On
 * each query it turns to look at the target and reports its own position and facing.
 */
using UnityEngine;
using System.Collections;

public class CameraStationaryFollow : TargetedCameraScript 
{
	public float minFov = 2f;
	public float maxFov = 60f;
	public float maxZoomDistance = 100f;
	
	public bool zoom = false;
	
	IEnumerator Start()
	{
		yield return AdditiveSceneLoader.WaitForLoading();
		GameObject player = GameObject.FindWithTag("Player");
		target = player.transform;
	}

	public override void GetPositionAndLookVector (ref Vector3 p, ref Vector3 f)
	{
		if(target != null)
		{
			transform.LookAt(target);
		}
		
		
		f = transform.forward;
		p = transform.position;
	}
}
