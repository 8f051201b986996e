/*
 * Flies a car along its race curve for a set time. Activate starts Boost, which takes the car out
 * of normal driving: the engine, physics and wheels are switched off, pickups are blocked, a
 * BoostPusher is added, and Fly is started. Fly advances a curve position every frame and writes
 * it to the shared fields pos and fwd while flying is true. Boost reads those fields each frame to
 * place and turn the car. When Fly clears flying, Boost restores the car, fades out the wind loop
 * and destroys the item object.
 */
using UnityEngine;
using System.Collections;

public class CircusWings : ItemController 
{

	public string activateSoundID = "rocketexplode";


	public float duration = 7.0f;
	public float speed;
	public float baseSpeed;
	public float height = 2.5f;
	public float minHeight = 1.0f;


	private bool flying = false; 

	public override bool AICondition(RacePosition caller)
	{
		// The AI chooses this item only while its car is grounded.
		return caller.grounded;
	}

	public override void Activate(GameObject caller)
	{														
		StartCoroutine("Boost", caller.GetComponent<Engine>());
	}

	private Vector3 pos;
	private Vector3 fwd;
	private Vector3 offset;
	private Vector3 pt;

	private IEnumerator Fly(Engine caller)
	{
		flying = true;

		RacePosition rp = caller.GetComponent<RacePosition>();
		Curve curve = rp.activeCurve;
		float time = curve.Reparameterize(rp.curveTime, 18);
	
		// Dividing by curve length turns units per second into curve time per second, since time
		// wraps at 1. For example, a speed of 60 on a 600-unit curve gives spd 0.1, so time
		// crosses its whole range in ten seconds.
		float spd = speed / curve.length; 
		float bse = baseSpeed / curve.length; 
		float lookAhead = 15 / curve.length;

		pos = curve.Evaluate(curve.Reparameterize(time, 18)) + Vector3.up;
		offset = caller.transform.position - pos;
		

		Timer t = new Timer(duration);
		while(t)
		{
			yield return null;
			float rspd = spd;
			// The speed ramps from base to full over the first second and back down to base over
			// the last second.
			if(t.time < 1.0f)
			{
				rspd = Mathf.Lerp(bse, spd, t.time);
			}
			if(t.remaining < 1.0f)
			{
				rspd = Mathf.Lerp(bse, spd, t.remaining);
			}
			time = (time + rspd * Time.deltaTime) % 1.0f;
			float d = curve.Reparameterize(time, 18);
			pos = curve.Evaluate(d) + Vector3.up;
			
			// Facing follows the tangent lookAhead further along the curve, which is 15 world
			// units ahead after the same conversion.
			fwd = curve.Derivative(d + lookAhead);
		}

		flying = false;

	}

	

	private AudioSource aus;

	private IEnumerator Boost(Engine caller)
	{			

		CircusWingsGraphics graphics = caller.GetComponentInChildren<CircusWingsGraphics>();
		graphics.Activate();
		ManagedAudio.GetClip("rocketlaunch").PlayOnce(caller.gameObject);
		ManagedClip loop = ManagedAudio.GetClip("rocketwind");
		AudioSource aus = loop.PlayLooping(caller.gameObject);
		aus.volume = 0;
		loop.channel.FadeSingleSource(loop, aus, 1.0f, 1.0f);

		Inventory inv = caller.GetComponent<Inventory>();
		inv.blockPickup = true;
		yield return null;

		caller.activated = false;
		caller.rigidbody.isKinematic = true;

		BoostPusher bp = caller.gameObject.AddComponent<BoostPusher>();

		foreach(WheelControl w in caller.allWheels)
		{
			w.tractionActivated = false;
			w.suspensionActivated = false;
		}
	

		StartCoroutine("Fly", caller);

		Timer startUp = new Timer(1.0f);

		while(flying)
		{					
			
			// After each frame, the target is pos plus offset, scaled down as startUp.progress
			// grows. This eases the car from where it started onto the curve.
			yield return null;

			// Lets lerp it up.
			Vector3 p = pos + offset * (1.0f - startUp.progress);

			// Corrections
			Vector3 pc = p; pc.y = caller.transform.position.y;
			RaycastHit hit;
			// The ray starts 30 units above the target and reaches 60 units down, so it finds
			// ground up to 30 units below the target.
			if(Physics.Raycast(p + Vector3.up * 30, -Vector3.up, out hit, 60.0f, 
							   Utils.GetLayer("Surface") | Utils.GetLayer("Road") | Utils.GetLayer("Offroad") | Utils.GetLayer("CarTrigger")))
			{
				pt = hit.point;
				// A CarTrigger hit only records pt for the gizmo. Other surfaces set the height
				// above the ground, blended 30 percent from the car's current height and kept at
				// least minHeight.
				if(hit.collider.gameObject.layer != LayerMask.NameToLayer("CarTrigger"))
				{
					p.y = hit.point.y + height;
					p = Vector3.Lerp(pc, p, 0.3f);

					if(p.y - pt.y < minHeight)
					{
						p.y = pt.y + minHeight;
					}
				}
			}

			caller.transform.position = p;
			caller.transform.rotation = Quaternion.Lerp(caller.transform.rotation, Quaternion.LookRotation(fwd, Vector3.up), 0.1f);

		}
		

		graphics.Deactivate();
		caller.activated = true;
		caller.rigidbody.isKinematic = false;

		// The car leaves with baseSpeed along the last tangent.
		caller.rigidbody.velocity = baseSpeed * fwd.normalized; 


		foreach(WheelControl w in caller.allWheels)
		{
			w.tractionActivated = true;
			w.suspensionActivated = true;
		}

		Destroy(bp);
		inv.blockPickup = false;
		// Waits for the wind fade to finish before freeing the source and destroying the item.
		yield return loop.channel.FadeSingleSource(loop, aus, 0.0f, 1.0f);
		loop.CleanUp(aus);

		Utils.SafeDestroy(gameObject);
	}
		

	private void OnDrawGizmos()
	{
		Gizmos.DrawSphere(pt, 0.5f);
	}
}
