using UnityEngine;
using System.Collections.Generic;

public class FlockCreator : MonoBehaviour {
	public List<GameObject> flockMembers;
	public Flock flock;		//Manager structure
	public bool flockChildren = true;	//To be used for children that are not set at startup and don't have parents
	
	void Start () {
		// Only active children present at Start are gathered; this replaces any list assigned in
		// the inspector.
		if(flockChildren)
		{
			flockMembers = new List<GameObject>();
			foreach(Transform t in transform)
				if(t.gameObject.active)
					flockMembers.Add(t.gameObject);
		}
		
		// Assumes a FlockManager exists in the scene and has already run Awake, since AddFlock
		// uses its list.
		FlockManager fm = (FlockManager)FindObjectOfType(typeof(FlockManager));
		flock = fm.AddFlock(flockMembers);
	}
}
