/*
 * A homing item that, after Activate, flies along its owner's track curve a fixed distance ahead.
 * On each physics step it looks for another racer in a cone in front of it, and once it finds one
 * it steers straight at it. It detonates on proximity, on contact with anything but its owner, or
 * after timeout, and sends MissileHit to other racers in the blast sphere. Activate must run
 * before the first FixedUpdate, since it sets trans, curve and step.
 */
using UnityEngine;
using System.Collections;

public class Missile : ItemController
{
	// Physics variables
	public float force = 100f;					// The force used to pull the missle through the air.
	public float stabilizer = 2f;				// The force used to keep the missle upright and facing its target.
	public float height = 1.5f;					// The distance from the ground at which to seek.
	public float startSpeed = 10f;				// Initial speed of the bullet
	public LayerMask layerMask;					// The layers which are affected by the explosion. 
	public float radius = 4f;					// The radius of the explosion sphere.
	public float timeout = 5f;					// Time before the missle detonates on its own.
	public float lookAheadDistance = 50f;		// The prediction distance ahead while seeking.
	public float power = 10000f;				// The power of the explosion force.

	// Rocket logic stuff
	public float minTargetDistance = 20f;
	public float minTargetDotAngle = 0.5f;

	private GameObject target;
	public GameObject poofPrefab;
	private Transform trans;
	private Transform targetT;
	public string ejectSoundID = "rocketeject";
	public string explodeSoundID = "rocketexplode";

	private Curve curve;
	private float curveTime;
	private float step;
	private bool homing;

	Vector3 homingDir;
	RacePosition missileOwner;
	Vector3 direction;
	Vector3 vel;
	Vector3 side;
	bool exploded;

	/// <summary>
	/// Plays the eject sound, then detonates after timeout seconds; if a contact detonated it
	/// first, the object is already destroyed and this coroutine no longer runs.
	/// </summary>
	IEnumerator Start()
	{
		ManagedAudio.GetClip(ejectSoundID).PlayOnce(transform.position);
		yield return new WaitForSeconds(timeout);
		Explode();
	}

	public override bool AICondition(RacePosition caller)
	{
		var racers = caller.GetOtherCars();

		foreach (var racer in racers){
			if (CheckAngle(caller._transform, racer._transform, minTargetDistance)){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The check works on the ground plane: the racer must be nearer than minDist and its bearing
	/// within the cone whose cosine is minTargetDotAngle, so 0.5 allows up to 60 degrees off
	/// forward.
	/// </summary>
	bool CheckAngle(Transform caller, Transform other, float minDist){
		var dif = Utils.FlattenY(other.position - caller.position);
		var forward = Utils.FlattenY(caller.forward);

		var dist = dif.magnitude;

		return dist < minDist && Vector3.Dot(dif / dist, forward) > minTargetDotAngle;
	}

	RacePosition GetTarget(Transform trans){
		var racers = missileOwner.GetOtherCars();

		float minDist = Mathf.Infinity;
		RacePosition targetPos = null;

		foreach (var racer in racers){
			if (racer == missileOwner)
				continue;

			if (CheckAngle(trans, racer._transform, minTargetDistance)){
				var dist = Vector3.Distance(racer._transform.position, trans.position);

				if (dist < minDist){
					targetPos = racer;
					minDist = dist;
				}
			}
		}

		return targetPos;
	}

	/// <summary>
	/// t always comes from the source curve first; the target's curve and parameter are used only
	/// when both closest points nearly coincide.
	/// </summary>
	Curve FindCurve(RacePosition src, RacePosition tgt, out float t){
		var srcpnt = src.activeCurve.ClosestPointOnCurve(trans.position, 40, out t);

		if (tgt == null)
			return src.activeCurve;

		float t2;
		var tgtpnt = tgt.activeCurve.ClosestPointOnCurve(trans.position, 40, out t2);

		if (Utils.ApproximatelyEqual(srcpnt, tgtpnt)){
			t = t2;
			return tgt.activeCurve;
		}

		return src.activeCurve;
	}

	public override void Activate (GameObject caller)
	{
		missileOwner = caller.GetComponent<RacePosition>();
		trans = transform;

		curve = FindCurve(missileOwner, null, out curveTime);

		// The sign of the owner's forward against the curve tangent tells which way along the
		// curve it faces, so the missile follows the track that way.
		var sgn = Mathf.Sign(Vector3.Dot(caller.transform.forward, curve.Derivative(curveTime)));

		// step converts lookAheadDistance into curve parameter per second; 50 units on a 1000-unit
		// curve gives 0.05.
		step = ((sgn == 0) ? 1 : sgn) * lookAheadDistance / curve.length;
		curveTime += step * Time.deltaTime * 8;

		rigidbody.velocity = (curve.Evaluate(curveTime) - trans.position).normalized * startSpeed;

		// Ignoring the owner's colliders in both physics and the raycaster keeps the missile from
		// detonating in the car that fired it.
		var cols = caller.GetComponentsInChildren<Collider>();

		var raycaster = GetComponent<BulletRaycaster>();
		raycaster.Ignore(cols);

		foreach (var col in cols){
			Physics.IgnoreCollision(col, collider);
		}
	}

	void FixedUpdate()
	{
		if (target == null){
			var pos = GetTarget(trans);

			if (pos != null){
				target = pos.gameObject;
				targetT = pos._transform;
				homing = true;
			}
		}

		if (homing){
			if (Vector3.Distance(trans.position, targetT.position) < radius){
				Explode();
			}

			direction = targetT.position - trans.position;
		}
		else{
			var curvePoint = curve.Evaluate(curveTime);
			direction = curvePoint - trans.position;

			// The missile is projected back onto the curve before curveTime advances, so drift off
			// the path doesn't leave curveTime behind; the modulo wraps it past the end of the
			// curve.
			curve.ClosestPointOnCurveBinary(trans.position, 25, out curveTime);
			curveTime = (curveTime + step * Time.deltaTime) % 1f;

			RaycastHit hit;
			int layers = Utils.GetLayer("Surface") | Utils.GetLayer("Road") | Utils.GetLayer("Offroad");

			// Casts down from 50 units above the curve point onto the driving surfaces and aims
			// height above the hit, so the missile follows the terrain.
			if (Physics.Raycast(curvePoint + Vector3.up * 50, -Vector3.up, out hit, Mathf.Infinity, layers)){
				direction = hit.point + (Vector3.up * height) - trans.position;
			}
		}

		trans.forward = direction.normalized;

		// Upright Stabilizer due to dynamic couple
		vel = rigidbody.velocity;

		// side is the negative of the velocity's component across direction, so the added force
		// cancels drift: velocity (5,0,10) along z gives side (-5,0,0), and stabilizer 2 adds
		// (-10,0,0).
		side = Vector3.Project(vel, direction) - vel;

		// Add velocity to push missle through the air and sideways velocity to stabilize.
		rigidbody.AddForce((direction.normalized * force) + (side * stabilizer));
	}

	void Explode()
	{
		// Destroy is deferred, so later physics steps and collisions of this frame may call again.
		if (exploded)
			return;
		exploded = true;

		// Add effect
		var poof = (GameObject) Instantiate(poofPrefab, rigidbody.position, Quaternion.identity);
		ManagedAudio.GetClip(explodeSoundID).PlayOnce(poof);
		Destroy(gameObject);

		// Calculate hits
		var colliders = Physics.OverlapSphere(rigidbody.position, radius, layerMask.value);

		bool hit = false;

		foreach (var col in colliders){
			var go = col.gameObject;
			
			var racePos = go.GetComponent<RacePosition>();
			if (racePos != null && racePos != missileOwner){
				hit = true;
				go.SendMessage("MissileHit", power, SendMessageOptions.DontRequireReceiver);
			}
		}

		if (hit){
			missileOwner.SendMessage("Smirk", SmirkType.missile, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawLine(transform.position, transform.position + direction);
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(transform.position, transform.position + rigidbody.velocity);
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(transform.position, transform.position + side);

		if (target != null){
			Gizmos.color = Color.red;
			Gizmos.DrawLine(transform.position, target.transform.position);
		}

		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, minTargetDistance);
	}

	/// <summary>
	/// Both contact paths ignore the missile's own collider and the owner's racer; anything else
	/// detonates it.
	/// </summary>
	void OnRaycasterHit(Collider c){
		if (c.collider == collider)
			return;

		var rp = c.GetComponent<RacePosition>();

		if (rp == missileOwner)
			return;

		Explode();
	}

	void OnCollisionEnter(Collision c){
		if (c.collider == collider)
			return;

		var rp = c.gameObject.GetComponent<RacePosition>();

		if (rp == missileOwner)
			return;

		Explode();
	}
}
