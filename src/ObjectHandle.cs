/*
 * In edit mode and in play, copies this object's position and rotation onto target every frame.
 * While this object has no renderer, it adds a MeshRenderer and gives it each distinct shared
 * material found under target.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ObjectHandle : MonoBehaviour 
{
	public Transform target;
	
	void Update() 
	{
		if(target != null) 
		{
			if(renderer == null) 
			{
				gameObject.AddComponent<MeshRenderer>();
				var all = new List<Material>();
				var renderers = target.GetComponentsInChildren<Renderer>();
				foreach (var childRenderer in renderers) 
				{
					foreach (var material in childRenderer.sharedMaterials) 
					{
						if(!all.Contains(material)) 
						{
							all.Add(material);
						}
					}
				}
				renderer.sharedMaterials = all.ToArray();
			}
			target.position = transform.position;
			target.rotation = transform.rotation;
		}
	}	
}
