/*
 * Activates every listed GameObject together with its whole child hierarchy as soon as this
 * component wakes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivateObjectsOnAwake : MonoBehaviour
{
	public List<GameObject> objectsToAwake;
	
	void Awake()
	{
		if(objectsToAwake.Count > 0)
			foreach(GameObject o in objectsToAwake)
				o.SetActiveRecursively(true);
	}
}
