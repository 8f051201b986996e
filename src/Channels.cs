using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's audio channels, "sfx" and "music".
/// </summary>
public class Channels {
	
	static Dictionary<string, Channel> channels = new Dictionary<string, Channel>() {
		{ "sfx", new AudioChannel("sfx") },
		{ "music", new AudioChannel("music") }
	};
	
	public static Channel GetChannel(string name) {
		Channel channel;
		channels.TryGetValue(name, out channel);
		return channel;
	}
	
	public static void SetVolumeForChannel(Channel channel, float volume) {
		channel.masterVolume = volume;
		channel.Update();
	}
	
	/// <summary>
	/// The volume for a share of the clip's full volume, e.g. 0.5 of a 0.8 clip on a channel at 1 gives 0.4.
	/// </summary>
	public static float VolumeForClip(ManagedClip clip, float share) {
		return share * clip.desiredVolume * clip.channel.masterVolume;
	}
}
