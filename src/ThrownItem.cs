/*
 * Base class for thrown items, recording the owning GameObject passed to Initalize.
 */
using UnityEngine;

public abstract class ThrownItem : MonoBehaviour
{
	GameObject _owner;
	public GameObject owner{
		get{
			return _owner;
		}
	}

	public virtual void Initalize(GameObject go){
		_owner = go;
	}
}
