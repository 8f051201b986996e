using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays a random impact sound when a racer or the player's vehicle collides with the obstacle.
/// </summary>
public class TireObstacle : MonoBehaviour
{	
	AudioSource impactSoundSource;
	public string impactSoundID1 = "cow-hits-car";
	public string impactSoundID2 = "cow-hits-car";
	public string impactSoundID3 = "cow-hits-car";
	public string effectOnVehicle = "Impact";
	public string onImpact = "OnImpact";
	
	List<string> sounds = new List<string>();
	
	void Awake() {
		sounds.Add(impactSoundID1);
		sounds.Add(impactSoundID2);
		sounds.Add(impactSoundID3);
	}
	
	void OnCollisionEnter(Collision other) {
		// Only one sound at a time: a new one starts only once the previous source reference has
		// become null.
		if (other.gameObject.tag == "Racer" || other.gameObject.tag == "Player") {
			if (impactSoundSource == null) {
				impactSoundSource = ManagedAudio.GetClip(sounds[Random.Range(0, sounds.Count)]).PlayOnce(gameObject);
			}
		}
	}
}
