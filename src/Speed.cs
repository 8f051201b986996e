/*
 * A boost item: Activate plays a sound and starts Boost on the caller's Engine. Boost holds
 * engine.boost on for duration seconds or until ActivateItem is released, adds a BoostPusher and
 * an initial push, then fades the loop sound and destroys itself. PlaySound runs alongside and
 * follows the same boost flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Speed : ItemController
{
	public float duration = 7;
	public float speedEffectStart = 20f;
	public float speedEffectEnd = 40f;
	public string activateSoundID = "rocketexplode";

	ManagedClip start;
	ManagedClip loop;
	ManagedClip activate;

	Engine engine;
	AudioSource aus;

	public override bool AICondition(RacePosition caller)
	{
		return caller.grounded;
	}

	public override void Activate (GameObject caller)
	{
		start = ManagedAudio.GetClip("carbooststart");
		loop = ManagedAudio.GetClip("carboostloop");

		activate = ManagedAudio.GetClip(activateSoundID);

		activate.PlayOnce(caller);

		StartCoroutine("Boost", caller.GetComponent<Engine>());
	}

	/// <summary>
	/// Maps speed onto 0..1 between speedEffectStart and speedEffectEnd: with 20 and 40, 30 m/s
	/// gives 0.5 and anything under 20 gives 0.
	/// </summary>
	float GetSpeedFrac(Engine caller){
		return Mathf.Clamp01((caller.rigidbody.velocity.magnitude - speedEffectStart) / (speedEffectEnd - speedEffectStart));
	}

	IEnumerator PlaySound(Engine caller){
		aus = start.PlayOnce(caller.gameObject);
		var timer = new Timer(aus.clip.length);
		while (timer && aus){
			aus.volume = Channels.VolumeForClip(start, GetSpeedFrac(caller));
			yield return null;
		}

		aus = loop.PlayLooping(caller.gameObject);
		while (caller.boost && aus){
			aus.volume = Channels.VolumeForClip(loop, GetSpeedFrac(caller));
			yield return null;
		}

		yield return loop.channel.FadeSingleSource(loop, aus, 0, 1.3f);
		loop.CleanUp(aus);
	}

	IEnumerator Up(Rigidbody b){
		var t = new Timer(0.6f);
		while (t){
			// Adds speed along the current heading, weighted by timer progress, for 0.6 seconds.
			b.velocity += b.velocity.normalized * t.progress * 10 * Time.deltaTime;
			yield return null;
		}
	}

	IEnumerator Boost(Engine caller){
		yield return null;

		caller.boost = true;

		StartCoroutine("PlaySound", caller);

		var bp = caller.gameObject.AddComponent<BoostPusher>();

		StartCoroutine(Up(caller.rigidbody));

		var t = new Timer(duration);
		while (t){
			// boost is set again each frame until the loop ends, since releasing ActivateItem
			// breaks out early.
			caller.boost = true;
			
			yield return null;

			if (Input.GetButtonUp("ActivateItem")){
				break;
			}
		}
		
		caller.boost = false;

		yield return loop.channel.FadeSingleSource(loop, aus, 0, 1.3f);

		Destroy(bp);

		Utils.SafeDestroy(gameObject);
	}
}
