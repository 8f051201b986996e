using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The audio manager: one ManagedClip for each sound of the sound list (Resources/Sounds: id, channel,
/// volume, length in seconds). Its object is kept across level loads and runs the channels' fades.
/// </summary>
public class ManagedAudio : MonoBehaviour {
	
	static Dictionary<string, ManagedClip> clips;
	static ManagedAudio manager;
	
	/// <summary>
	/// Made on first need, and again once destroyed.
	/// </summary>
	public static ManagedAudio instance {
		get {
			if(manager == null) {
				GameObject go = new GameObject("ManagedAudio");
				DontDestroyOnLoad(go);
				manager = go.AddComponent<ManagedAudio>();
			}
			return manager;
		}
	}
	
	/// <summary>
	/// Null for an id the sound list does not hold.
	/// </summary>
	public static ManagedClip GetClip(string id) {
		if(clips == null) Load();
		ManagedClip clip;
		clips.TryGetValue(id, out clip);
		return clip;
	}
	
	public static bool HasClip(string id) {
		return GetClip(id) != null;
	}
	
	static void Load() {
		clips = new Dictionary<string, ManagedClip>();
		string[] lines = ((TextAsset)Resources.Load("Sounds")).text.Split('\n');
		// The first line names the columns.
		for(int i = 1; i < lines.Length; i++) {
			string[] w = lines[i].Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
			if(w.Length < 4) continue;
			AudioClip clip = new AudioClip(w[0], float.Parse(w[3], CultureInfo.InvariantCulture));
			clips[w[0]] = new ManagedClip(clip, Channels.GetChannel(w[1]), float.Parse(w[2], CultureInfo.InvariantCulture));
		}
	}
}
