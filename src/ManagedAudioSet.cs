/*
 * Contract for an audio clip with its sources, desired volume and assigned Channel.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ManagedAudioSet {
	
	List<AudioSource> sources { get; }
	float desiredVolume { get; set; }
	AudioClip clip { get; }
	Channel channel { get; set; }
	
}
