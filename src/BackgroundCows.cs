/*
 * Starts one randomly chosen clip per object, crossfading into it over 0.1 seconds.
 */
using UnityEngine;

public class BackgroundCows : MonoBehaviour 
{
	public Animation animation;
	public string[] Animations = new string[]{"idle"};
	
	void Start () 
	{
		if(Animations != null && Animations.Length > 0)
		{
			string animation = Utils.PickRandom(Animations);
			this.animation.CrossFade(animation, 0.1f);
			AnimationState anim = this.animation[animation];
			// normalizedTime is the position within the clip from 0 to 1, so each copy begins at a
			// random point.
			anim.normalizedTime = Random.value;
		}
	}
}
