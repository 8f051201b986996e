/*
 * Plays a stomp animation on a fixed schedule, first after 2 seconds and then every stompInterval
 * seconds. Each stomp rewinds the clip, cross-fades it in, waits for it to finish and drops its
 * weight back to zero.
 */
using UnityEngine;
using System.Collections;

public class Robot : MonoBehaviour {
	Animation anim;
	public string stompAnimation;
	public float stompInterval = 5.0f;
	AnimationProperties properties;
	
	void Start () {
		anim = GetComponentInChildren<Animation>();
		properties = GetComponent<AnimationProperties>();
		// Blending to weight 0 keeps the clip registered but invisible until the first stomp.
		anim.Blend(stompAnimation, 0);
		InvokeRepeating("Stomp", 2, stompInterval);
	}
	
	void Stomp () {
		StartCoroutine("StompImpl");
	}
	
	IEnumerator StompImpl () {
		AnimationState attackAnimationState = anim[stompAnimation];
		attackAnimationState.normalizedTime = 0;
		anim.CrossFade(stompAnimation, properties.GetFadeInTime(stompAnimation));
		
		// Polls each frame until the rewound clip reaches its end, then fades its weight out
		// again.
		while (attackAnimationState.normalizedTime < 1.0f) {
			yield return null;
		}
		anim.Blend(stompAnimation, 0);
	}
}
