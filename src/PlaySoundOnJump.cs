/*
 * Plays the jump sound once on this object whenever the jump pad triggers, unless the ID is an
 * empty string.
 */
using UnityEngine;

public class PlaySoundOnJump : MonoBehaviour {
	public JumpPad jumpPad;
	public string jumpSoundID = "rampsqueek";

	void Awake () {
		jumpPad.onTriggered.Subscribe(delegate() {
			if(jumpSoundID != string.Empty) {
				ManagedAudio.GetClip(jumpSoundID).PlayOnce(gameObject);
			}
		});
	}
}
