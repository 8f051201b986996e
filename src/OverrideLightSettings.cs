/*
 * Once apply is set, forces every Light under each target to per-pixel rendering with the given
 * culling mask, only once; later changes are ignored.
 */
using UnityEngine;

public class OverrideLightSettings : MonoBehaviour 
{
	public GameObject[] targets;
	public LayerMask cullingMask;
	public bool apply;
	bool applied = false;
	
	void Apply() 
	{
		foreach (var item in targets) 
		{
			var lights = item.GetComponentsInChildren<Light>();
			foreach (var light in lights) 
			{
				light.renderMode = LightRenderMode.ForcePixel;
				light.cullingMask = (int)cullingMask;
			}
		}
	}
	
	void Update() 
	{
		if(applied)
		{
			return;
		}
		if(apply) 
		{
			Apply();
			applied = true;
		}
	}
}
