using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A sound of the sound list and the sources that play it. One-shot sources go away when the clip ends.
/// </summary>
public class ManagedClip : ManagedAudioSet {
	
	List<AudioSource> playing = new List<AudioSource>();
	AudioClip audioClip;
	Channel audioChannel;
	
	public ManagedClip(AudioClip clip, Channel channel, float desiredVolume) {
		audioClip = clip;
		this.desiredVolume = desiredVolume;
		this.channel = channel;
	}
	
	public List<AudioSource> sources { get { return playing; } }
	public float desiredVolume { get; set; }
	public AudioClip clip { get { return audioClip; } }
	
	public Channel channel {
		get { return audioChannel; }
		set {
			if(audioChannel != null) audioChannel.Remove(this);
			audioChannel = value;
			audioChannel.Add(this);
		}
	}
	
	/// <summary>
	/// Plays on the audio manager's object, so the sound outlasts a level load.
	/// </summary>
	public AudioSource PlayOnce() {
		return PlayOnce(ManagedAudio.instance.gameObject);
	}
	
	public AudioSource PlayOnce(GameObject target) {
		AudioSource source = Play(target, false);
		Object.Destroy(source, clip.length);
		return source;
	}
	
	public AudioSource PlayOnce(Vector3 position) {
		GameObject target = new GameObject(clip.name);
		target.transform.position = position;
		Object.Destroy(target, clip.length);
		return Play(target, false);
	}
	
	/// <summary>
	/// Plays on an object of its own in the level, which goes with the level.
	/// </summary>
	public AudioSource PlayLooping() {
		return PlayLooping(new GameObject(clip.name));
	}
	
	public AudioSource PlayLooping(GameObject target) {
		return Play(target, true);
	}
	
	/// <summary>
	/// With keep, the target is kept across level loads.
	/// </summary>
	public AudioSource PlayLooping(GameObject target, bool keep) {
		if(keep) Object.DontDestroyOnLoad(target);
		return Play(target, true);
	}
	
	public void CleanUp(AudioSource source) {
		sources.Remove(source);
		Object.Destroy(source);
	}
	
	AudioSource Play(GameObject target, bool loop) {
		sources.RemoveAll(s => s == null);
		AudioSource source = target.AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = loop;
		source.volume = Channels.VolumeForClip(this, 1f);
		source.Play();
		sources.Add(source);
		return source;
	}
}
