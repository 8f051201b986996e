using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A named Channel: each source of its sets plays at the set's desired volume times the master volume.
/// </summary>
public class AudioChannel : Channel {
	
	List<ManagedAudioSet> sets = new List<ManagedAudioSet>();
	string channelName;
	
	public AudioChannel(string name) {
		channelName = name;
		masterVolume = 1f;
	}
	
	public float masterVolume { get; set; }
	public string name { get { return channelName; } }
	
	public void Add(ManagedAudioSet clip) {
		sets.Add(clip);
	}
	
	public void Remove(ManagedAudioSet clip) {
		sets.Remove(clip);
	}
	
	public void Update() {
		foreach(ManagedAudioSet clip in sets) {
			Update(clip);
		}
	}
	
	public void Update(ManagedAudioSet clip) {
		foreach(AudioSource source in clip.sources) {
			if(source) source.volume = clip.desiredVolume * masterVolume;
		}
	}
	
	/// <summary>
	/// Fades from the source's present volume; tgt is a share of the clip's full volume.
	/// </summary>
	public Coroutine FadeSingleSource(ManagedAudioSet mas, AudioSource aus, float tgt, float duration) {
		float full = mas.desiredVolume * masterVolume;
		return FadeSingleSource(mas, aus, full > 0f ? aus.volume / full : 0f, tgt, duration);
	}
	
	public Coroutine FadeSingleSource(ManagedAudioSet mas, AudioSource aus, float src, float tgt, float duration) {
		return ManagedAudio.instance.StartCoroutine(Fade(mas, aus, src, tgt, duration));
	}
	
	IEnumerator Fade(ManagedAudioSet mas, AudioSource aus, float src, float tgt, float duration) {
		Timer timer = new Timer(duration);
		while(aus) {
			aus.volume = Mathf.Lerp(src, tgt, timer.progress) * mas.desiredVolume * masterVolume;
			if(!timer) break;
			yield return null;
		}
	}
}
