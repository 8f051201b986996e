/*
 * A rolling snowball that plays a looping roll sound. When the box collider of a racer, player or
 * SnowballKiller touches it, it leaves a snow patch on the ground below and plays an impact sound.
 * It then sends the vehicle an effect message, spawns debris and an explosion, and destroys the
 * snowBall object. Untouched, it fades out after lifeTime seconds and is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Snowball : MonoBehaviour {
	
	public float slipForce = 100000;
	
	public GameObject snowBall;
	public GameObject destroyed;
	public float lifeTime = 60;
	public float fadeTime = 1;
	public GameObject explodeEffect;
	
	public GameObject snowPatch;
	
	public LayerMask layers;
	
	private AudioSource impactSoundSource;
	private AudioSource rollSoundSource;
	
	public string effectOnVehicle = "Jolt";
	public string impactSoundID = "snowball_hits_car";
	public string rollSoundID = "snowball-rolling";
	
	void Start () {
		if(rollSoundSource == null) {
			rollSoundSource = ManagedAudio.GetClip(rollSoundID).PlayLooping(gameObject);
		}
			
		StartCoroutine(WaitToKill());
	}
	
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == "Racer" || other.gameObject.tag == "Player" || other.gameObject.tag == "SnowballKiller") {
			// Only BoxColliders count, so other colliders on the same vehicle do not trigger it.
			if(other is BoxCollider) {
				RaycastHit hit;
				
				// Casts from 10 above over 20 units, so ground within 10 units above or below is
				// found; with no hit, no patch is made.
				if(Physics.Raycast(transform.position + 10 * Vector3.up, -Vector3.up, out hit, 20, layers.value))
				{
					// The patch's up axis is turned toward the surface normal so it lies flat on
					// slopes.
					Instantiate(snowPatch, hit.point, Quaternion.LookRotation(Vector3.forward, hit.normal));	
				}
				
				if(rollSoundSource != null)
					rollSoundSource.Stop();
				
				if(impactSoundSource == null) {
					impactSoundSource = ManagedAudio.GetClip(impactSoundID).PlayOnce(gameObject);
				}
				
				// DontRequireReceiver lets this pass silently when the vehicle has no method of
				// that name.
				other.gameObject.SendMessage(effectOnVehicle, slipForce, SendMessageOptions.DontRequireReceiver);
				
				Instantiate(destroyed, transform.position, transform.rotation);
				Instantiate(explodeEffect, transform.position, transform.rotation);
				Destroy(snowBall);
			}
		}	
	}
	
	IEnumerator WaitToKill()
	{
		yield return new WaitForSeconds(lifeTime);
		// The renderer fades for fadeTime before the object is destroyed.
		FadeOutObject.DoFade(snowBall.renderer, fadeTime);
		yield return new WaitForSeconds(fadeTime);
		Destroy(snowBall);
	}
	
}
