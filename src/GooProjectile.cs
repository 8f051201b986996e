/*
 * A thrown goo blob that spawns a Goo patch, passing on its owner, wherever it first collides. The
 * AI throws it when a nearby car 5 to 25 units away is heading almost straight at the caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class GooProjectile : ItemController 
{

	public GameObject gooPrefab;
	public string throwSoundID = "goothrow";
	public float power = 2.0f;

	public override void Activate(GameObject caller)
	{
		Physics.IgnoreCollision(caller.collider, collider);
		// The blob is thrown downward at 9, sideways by power along the thrower's right, and
		// carries 30 percent of the thrower's velocity.
		rigidbody.velocity = Vector3.up * -9 + caller.transform.right * power + caller.rigidbody.velocity * 0.3f;
		ManagedAudio.GetClip(throwSoundID).PlayOnce(transform.position);
	}

	public override bool AICondition(RacePosition caller)
	{
		List<RacePosition> l = caller.GetNearbyCars();
		foreach(RacePosition rp in l)
		{
			Vector3 dif = caller.transform.position - rp.transform.position;

			float d = dif.magnitude;

			// dif points from rp to the caller, so an angle under 10 degrees means rp is moving
			// toward the caller.
			if(d > 5 && d < 25 && Vector3.Angle(dif, rp.rigidbody.velocity) < 10) 
			{
				return true;
			}
		}
		return false;
	}

	void OnCollisionEnter()
	{
		GameObject go = (GameObject)Instantiate(gooPrefab, transform.position, Quaternion.Euler(0,Random.Range(0,360),0));
		go.GetComponent<ThrownItem>().Initalize(owner);
		Destroy(gameObject);
	}
}
