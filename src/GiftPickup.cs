/*
 * Runs a pickup that is either a gift or, with probability chanceAtEvil, an evil item. SetMode
 * rolls the mode and picks the matching materials, sound and particles. When an object whose
 * Inventory can pick up touches it, a normal gift is handed over, while an evil one starts a long
 * slip on the vehicle. Either way a sound plays, particles attach to the vehicle and
 * FadeAndRespawn runs. That coroutine fades the item out while rising, waits respawnTime, rolls a
 * new mode and fades back in. pickedUp blocks further pickups for the whole cycle.
 */
using UnityEngine;
using System;
using System.Collections;

public class GiftPickup: MonoBehaviour {
	public GameObject particlePrefab;
	public GameObject evilParticlePrefab;
	
	private GameObject particles;
	
	public Vector3 targetOffset = Vector3.up * 2;
	public float respawnTime = 10;
	public float fadeTime = 1;
	
	public Material normalFadeMaterial;
	public Material evilMaterial;
	public Material evilFadeMaterial;

	private Material normalMaterial;
	private Material origMaterial;
	private Material fadeMaterial;

	public float chanceAtEvil = 0.1f;
	
	private Vector3 basePos;
	private Renderer ren;
	
	private bool pickedUp;
	
	public string itemGoodSoundID = "itemgood";
	public string itemEvilSoundID = "itemevil";
	
	private ManagedClip goodSound;
	private ManagedClip evilSound;
	
	private ManagedClip pickupSound;
	
	void Start() {
		goodSound = ManagedAudio.GetClip(itemGoodSoundID);
		evilSound = ManagedAudio.GetClip(itemEvilSoundID);		
		ren = GetComponentInChildren<Renderer>();
		// Captured before anything is swapped, so the normal mode can always return to the model's
		// own material.
		normalMaterial = ren.sharedMaterial;
		basePos = transform.position;
		SetMode();
		ren.sharedMaterial = origMaterial;
	}

	GiftMode mode;

	GiftMode TryEvil() {
		if (UnityEngine.Random.value <= chanceAtEvil)
			return mode = GiftMode.evil;
		else
			return mode = GiftMode.normal;
	}

	void SetMode() {
		// Random.value lies in [0, 1], so with chanceAtEvil 0.1 about one roll in ten is evil.
		if (UnityEngine.Random.value <= chanceAtEvil)
			mode	 = GiftMode.evil;
		else
			mode = GiftMode.normal;
		if (mode == GiftMode.evil) {
			fadeMaterial = evilFadeMaterial;
			origMaterial = evilMaterial;
			pickupSound = evilSound;
			particles = evilParticlePrefab;
		}
		else {
			fadeMaterial = normalFadeMaterial;
			origMaterial = normalMaterial;
			pickupSound = goodSound;
			particles = particlePrefab;
		}
				
	}
	
	void OnTriggerEnter(Collider entered) {
		var go = entered.gameObject;
		
		var inventory = go.GetComponent<Inventory>();
		if (pickedUp || inventory == null || !inventory.CanPickup())
			return;
		
		if (mode == GiftMode.normal)
			inventory.FoundGift();
		else if (mode == GiftMode.evil) {
			var controls = go.GetComponent<VehicleControls>();
			// The slip coroutine runs on the vehicle's own VehicleControls, so it keeps going
			// regardless of this pickup.
			controls.StartCoroutine(controls.Slip(10000));
		}
		pickupSound.PlayOnce(go);

        GameObject myParticles = (GameObject)Instantiate(particles, transform.position, Quaternion.identity);
        // Parented to the picker so the effect travels with the vehicle.
        myParticles.transform.parent = go.transform;

		StartCoroutine("FadeAndRespawn");
	}
	
	IEnumerator Fade(float to, float duration) {
		// from is the complement of to, so Fade(0) runs frac from 1 to 0 (fade out) and Fade(1)
		// runs it from 0 to 1 (fade in).
		float from = 1 - to;
		
		Vector3 targetPos = basePos + targetOffset;
		var startColor = origMaterial.color;
		var targetColor = startColor;
		var timer = new Timer(duration);
		
		startColor.a = 0;
		targetColor.a = 1;
		
		while (timer) {
			var frac = Mathf.Lerp(from, to, timer.progress);
			// frac squared eases the motion. Halfway through a fade-out frac is 0.5, its square is
			// 0.25, and the gift is already 75% of the way up toward basePos + targetOffset.
			transform.position = Vector3.Lerp(targetPos, basePos, frac * frac);
			ren.material.color = Color.Lerp(startColor, targetColor, frac * frac);
			
			yield return null;
		}
		
		// Snaps to the exact end state, since the last frame's progress may stop short of it.
		transform.position = Vector3.Lerp(targetPos, basePos, to);
		ren.material.color = Color.Lerp(startColor, targetColor, to);
	}
	
	IEnumerator FadeAndRespawn() {
		pickedUp = true;
		// The fade material is swapped in first so the alpha changes show.
		ren.material = fadeMaterial;
		
		yield return StartCoroutine(Fade(0, fadeTime));
		
		yield return new WaitForSeconds(respawnTime);
		
		// A new roll, so the respawned item may change between gift and evil.
		SetMode();
		ren.material = fadeMaterial;
		
		yield return StartCoroutine(Fade(1, fadeTime));
		
		// The shared material goes back only after the fade-in finishes.
		ren.sharedMaterial = origMaterial;
		
		pickedUp = false;
	}
}
