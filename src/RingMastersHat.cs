/*
 * An item that parents itself to the caller, swaps every non-particle renderer to transparentMat
 * and moves all of the caller's colliders to the VehicleRingmaster layer for effectDuration.
 * Effect runs the timeline: puff, half of activateEffectDuration, effect on, a wait while the
 * timer runs or something is inside the added trigger, puff, another half, effect off, another
 * half, then destroy. Using the hat again while one is active renews that hat's timer instead.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class RingMastersHat : ItemController
{
	public float effectDuration = 10;
	public float targetAlpha = 0.5f;
	public float activateEffectDuration = 0.5f;

	public Material transparentMat;

	public string poofSoundID = "magicpoof";

	public ParticleSystem activateEffect;
	
	Renderer[] renderers;
	Collider[] colliders;

	bool _transparent;

	/// <summary>
	/// Setting true starts one SetMaterial coroutine per renderer; setting false only clears the
	/// flag, which those coroutines poll before restoring the original materials.
	/// </summary>
	bool transparent{
		get{
			return _transparent;
		}
		set{
			if (_transparent == value)
				return;

			_transparent = value;
			
			if (value == true){
				ForAllRenderers(ren => StartCoroutine(SetMaterial(ren, transparentMat)));
			}
		}
	}

	InsiderTrigger trigger;

	bool isInsideSomething{
		get{
			if (trigger == null)
				return false;

			return trigger.somethingInside;
		}
	}

	void ForAllRenderers(System.Action<Renderer> action){
		foreach (var ren in renderers){
			action(ren);
		}
	}

	IEnumerator SetMaterial(Renderer ren, Material replacementMat){
		var orgMats = ren.materials;
		var newMats = new Material[orgMats.Length];

		for (int i = 0; i < newMats.Length; i++){
			newMats[i] = replacementMat;
		}

		ren.materials = newMats;

		while (transparent){
			yield return null;
		}

		ren.materials = orgMats;
	}
	
	public override bool AICondition(RacePosition caller)
	{
		return true;
	}

	Timer activeTimer;

	public void Renew(){
		activeTimer = new Timer(effectDuration);
	}

	public override void Activate (GameObject caller)
	{
		// The search runs before this hat is parented, so it finds only a hat that is already
		// active.
		var previousHat = caller.GetComponentInChildren<RingMastersHat>();
		if (previousHat != null){
			previousHat.Renew();
			Destroy(gameObject);
			return;
		}

		transform.parent = caller.transform;
		transform.localPosition = Vector3.zero;

		FindRenderers(caller);
		FindColliders(caller);

		StopCoroutine("Effect");
		StartCoroutine("Effect");
	}

	IEnumerator Effect(){
		activeTimer = new Timer(effectDuration);

		PlayParticleEffect();

		if (poofSoundID != string.Empty)
			ManagedAudio.GetClip(poofSoundID).PlayOnce(gameObject);

		yield return new WaitForSeconds(activateEffectDuration / 2);

		ActivateEffect();

		// activeTimer is read every frame, so Renew extends the effect, and the ghosting lasts
		// past the timer while the trigger reports something inside.
		while (activeTimer || isInsideSomething){
			yield return null;
		}
		
		PlayParticleEffect();
		
		if (poofSoundID != string.Empty)
			ManagedAudio.GetClip(poofSoundID).PlayOnce(gameObject);
		
		yield return new WaitForSeconds(activateEffectDuration / 2);
		
		DeactivateEffect();
		
		yield return new WaitForSeconds(activateEffectDuration / 2);
		
		Destroy(gameObject);
	}

	void PlayParticleEffect(){
		activateEffect.Play();
	}

	void ActivateEffect(){
		transparent = true;

		AddTrigger();
		SetLayer("VehicleRingmaster");
	}

	void DeactivateEffect(){
		transparent = false;

		RemoveTrigger();
		SetLayer("Vehicle");
	}

	void AddTrigger(){
		var target = transform.parent;

		// The trigger object takes the car's layer and box collider, and RemoveTrigger destroys it
		// again.
		var tGO = new GameObject("Magic Hat Trigger");
		tGO.layer = target.gameObject.layer;
		tGO.transform.parent = target;
		tGO.transform.localPosition = Vector3.zero;

		trigger = tGO.AddComponent<InsiderTrigger>();
		trigger.AddTrigger(target.collider as BoxCollider);
	}

	void RemoveTrigger(){
		Destroy(trigger.gameObject);
	}

	void SetLayer(string layer){
		var i = LayerMask.NameToLayer(layer);

		foreach (var col in colliders)
			col.gameObject.layer = i;
	}

	/// <summary>
	/// Particle renderers are left out, so particle effects keep their own materials.
	/// </summary>
	void FindRenderers(GameObject root){
		renderers = root.GetComponentsInChildren<Renderer>()
			.Where(ren => !(ren is ParticleRenderer || ren is ParticleSystemRenderer)).ToArray();
	}

	void FindColliders(GameObject root){
		colliders = root.GetComponentsInChildren<Collider>();
	}
}
