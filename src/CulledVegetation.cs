/*
 * On Start, caches the renderers found on this object and its children, along with its own
 * transform, next to a cull distance that defaults to 100.
 */
using UnityEngine;

public class CulledVegetation : MonoBehaviour {

	[HideInInspector]
	public Renderer[] renderers;
	
	[HideInInspector]
	public Transform trans;
	
	public float cullDistance = 100.0f;
	
	// Use this for initialization
	void Start () {
		
		renderers 	= gameObject.GetComponentsInChildren<Renderer>();
		trans 		= transform;		

	}
	
}
