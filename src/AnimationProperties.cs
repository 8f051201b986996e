using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Speed and fade-in time of the clips of the Animation on the same object.
/// </summary>
public class AnimationProperties : MonoBehaviour {
	public List<AnimationEntry> entries;

	void Awake() {
		foreach (AnimationEntry e in entries) {
			e.animation = animation;
			e.speed = e.speed; // applies the stored speed to the clip
		}
	}

	public AnimationEntry GetEntry(string name) {
		return entries.Find(e => e.name == name);
	}

	public float GetFadeInTime(string name) {
		AnimationEntry e = GetEntry(name);
		return e != null ? e.fadeInTime : 0f;
	}

	public float GetBaseSpeed(string name) {
		AnimationEntry e = GetEntry(name);
		return e != null ? e.speed : 1f;
	}
}
