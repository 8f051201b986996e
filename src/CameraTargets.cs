/*
 * Once scene loading finishes, gathers the transforms of every object carrying any configured tag
 * and starts on the Player-tagged one. After toggling begins, it moves desiredTarget through the
 * list every targetSwitchTime seconds, wrapping to the start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraTargets : MonoBehaviour
{
	public string[] targetTags;
	
	[HideInInspector]
	public Transform currentTarget;
	[HideInInspector]
	public Transform desiredTarget;
	
	List<Transform> cameraTargets;
	int targetIndex;
	public float targetSwitchTime = 10;
	bool _targetToggling = false;
	
	IEnumerator Start ()
	{				
		yield return AdditiveSceneLoader.WaitForLoading();
		
		cameraTargets = new List<Transform>();
		foreach(string s in targetTags) {
			GameObject[] targetsWithTags = GameObject.FindGameObjectsWithTag(s);
			Transform[] trans = new Transform[targetsWithTags.Length];
			for(int i = 0; i < targetsWithTags.Length;i++) {
				trans[i] = targetsWithTags[i].transform;
			}
			cameraTargets.AddRange(trans);
		}
			
		
		// If several gathered transforms are tagged Player, the last one in the list becomes the
		// current target.
		for (int i = 0; i < cameraTargets.Count; i++) {
			Transform tr = cameraTargets[i];
			if (tr.gameObject.tag == "Player") {
				currentTarget = tr;
				targetIndex = i;
			}
		}
	}
	
	public void StartCameraTargetToggle() {
		// The flag stops repeat calls from starting a second toggle loop.
		if (!_targetToggling) {
			_targetToggling = true;
			StartCoroutine("TargetToggle");
		}
	}
	
	IEnumerator TargetToggle() {
		yield return new WaitForSeconds(targetSwitchTime);
		NextCameraTarget();
		StartCoroutine("TargetToggle");
	}
	
	void NextCameraTarget() {
		targetIndex++;
		targetIndex %= cameraTargets.Count;
		desiredTarget = cameraTargets[targetIndex];
	}
}
