/*
 * Moves an object back and forth along an axis, spins a child rotator and shocks vehicles that
 * touch it. Start turns movementAxis into world space and shifts the object back by half of it, so
 * the path is centered on where it was placed. The loop then lerps one axis length every phase
 * seconds, pauses for waitBeforeReturn and reverses. An optional clip starts at a random point,
 * freezes during the pause and can play reversed. A vehicle's box collider entering the trigger
 * receives effectOnVehicle with slipForce, plus an optional child electricity effect.
 */
using UnityEngine;
using System.Collections;

public class BigJellyFishMover : MonoBehaviour
{
	private AudioSource shockSoundSource; //audio source
	
	public float rotationSpeed = 20f;
	public Transform rotator;
	public float phase = 2f;
	public float slipForce = 100000F;
	public float waitBeforeReturn = 0f;
	
	public GameObject electricityPrefab;
	
	public string shockSoundID = "electroshock";
	public string effectOnVehicle = "Jolt";
	
	public string movementAnimation = "idle";
	
	public bool reverseAnimation = false;
	
	public bool easeMovement = true;
	
	public Vector3 movementAxis = new Vector3(20f,0f,0f);
	
	int direction = 1;
	
	Vector3 startPosition;
	
	bool running = false;
	void Start () 
	{
		running = true;
		// On a random half of starts the rotator spins the other way.
		if(Random.value > 0.5f)
			rotationSpeed *= -1f;
		
		// Keeps the configured length but points it along the object's rotation; for example,
		// (20,0,0) on an object turned 90° about y becomes 20 units along world -z.
		movementAxis = (transform.TransformDirection(movementAxis).normalized * movementAxis.magnitude);
		transform.position -= (movementAxis * 0.5f);
		startPosition = transform.position;
		
		StartCoroutine("MoveAlongAxis");
	}
	
	IEnumerator MoveAlongAxis()
	{
		Animation ani = GetComponentInChildren<Animation>();
		AnimationState anim = ani == null ? null : ani[movementAnimation];
		bool hasAnim = anim != null;
		if(hasAnim)
		{
			anim.normalizedTime = Random.value;
			ani.CrossFade(movementAnimation, 0f);
		}
		
		while(true)
		{
			
			Vector3 startPos = transform.position;
			Vector3 targetPos = startPos + (movementAxis * (float)direction);
			
			Timer timer = new Timer(phase);
			while(timer)
			{
				float time = easeMovement ? Mathf.SmoothStep(0f, 1f, timer.progress) : timer.progress;
				transform.position = Vector3.Lerp(startPos, targetPos, time);
				yield return null;
			}
			float speed = hasAnim ? anim.speed : 0f;
			if(hasAnim)
				anim.speed = 0f;
			yield return new WaitForSeconds(waitBeforeReturn);
			if(hasAnim)
				anim.speed = speed;
			direction *= -1;
			
			if(hasAnim && reverseAnimation)
				anim.speed = anim.speed * -1f;
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.tag == "Racer" || other.gameObject.tag == "Player")
		{
			if(other is BoxCollider)
			{
				if(shockSoundSource == null)shockSoundSource = ManagedAudio.GetClip(shockSoundID).PlayOnce(this.gameObject);
				other.gameObject.SendMessage(effectOnVehicle, slipForce);
				if(electricityPrefab != null)
				{
					GameObject go = (GameObject)Instantiate(electricityPrefab, other.transform.position, Quaternion.identity);
					go.transform.parent = other.transform;
				}
			}
		}
	}
	
	void Update () 
	{
		rotator.Rotate(new Vector3(0f, 0f, rotationSpeed * Time.deltaTime));
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.cyan;
		
		Vector3 dir;
		Vector3 start;
		// Before Start has run, for example in the editor, the path is computed from the current
		// transform in the same way Start computes it.
		if(running)
		{
			dir = movementAxis;
			start = startPosition;
		}
		else
		{
			dir = transform.TransformDirection(movementAxis).normalized * movementAxis.magnitude;
			start = transform.position - (dir * 0.5f);
		}
		
		Vector3 end = start + dir;
		
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(start, 1f);
		Gizmos.DrawLine(start, start + dir);
		Gizmos.DrawWireSphere(end, 1f);
		Gizmos.DrawLine(start, end);
	}
}
