using UnityEngine;
using System.Collections.Generic;

public class FlockManager : MonoBehaviour
{
	/// <summary>
	/// Generates a Flock to push to memory, the Flock members must be given to it
	/// </summary>
	
	private List<Flock> flocks;

	/// <summary>
	/// The list is created in Awake so flocks registered from other objects' Start calls have
	/// somewhere to go.
	/// </summary>
	void Awake( )	
	{
		flocks = new List<Flock>();
	}
	
    public Flock AddFlock(List<GameObject> obs)
    {
		Flock newFlock = new Flock();
		flocks.Add(newFlock);
		foreach(GameObject ob in obs)
		{
			// Each member object must carry a FlockMember on itself or a child; whatever this
			// returns is passed on as is.
			FlockMember fm = (FlockMember) ob.GetComponentInChildren(typeof(FlockMember));
			newFlock.AddMember(fm);
		}
		
		return newFlock;
    }
	
	public void AddFlock( Flock f )
	{
		flocks.Add(f);
	}
	
	/// <summary>
	/// Every registered flock updates once per physics step, in registration order.
	/// </summary>
	void FixedUpdate()
	{
		foreach(Flock f in flocks)
			f.DoUpdate();
	}
}
