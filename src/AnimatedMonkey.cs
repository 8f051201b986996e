/*
 * Plays the "idle" clip on start and again each time the object is re-enabled.
 */
using UnityEngine;

public class AnimatedMonkey : MonoBehaviour {
	
	public AnimationProperties animProp;

	void Start () {
		animProp.animation.Play("idle");
	}
	
	void OnEnable()
	{
		animProp.animation.Play("idle");
	}
}
