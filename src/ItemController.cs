/*
 * Base for usable items. It holds the owning object and requires Activate plus an AI check for
 * when to use the item.
 */
using UnityEngine;

public abstract class ItemController : MonoBehaviour
{
	public float minWait = -1;
	public float maxWait = -1;

	protected GameObject _owner;
	public GameObject owner
	{
		get
		{
			return _owner;
		}
		set
		{
			_owner = value;
		}
	}

	public virtual void OnPickedUp()
	{

	}

	public abstract void Activate(GameObject caller);
	public abstract bool AICondition(RacePosition caller);

}
