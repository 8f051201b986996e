/*
 * On each jump pad trigger plays the named clip, or the default animation when anim is empty or
 * null.
 */
using UnityEngine;

public class PlayAnimationOnJump : MonoBehaviour {
	public JumpPad jumpPad;
	public Animation animation;
	public string anim;

	void Awake () {
		jumpPad.onTriggered.Subscribe(delegate() {
			if(string.IsNullOrEmpty(anim)) {
				animation.Play();
			} else {
				animation.Play(anim);
			}
		});
	}
}
