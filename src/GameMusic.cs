/*
 * Switches music through static state, so any code can call PlayMusic or FadeoutCurrent once an
 * instance has run Start. Initialize copies the inspector IDs into statics, fetches each clip,
 * creates one looping source per track and stops it at once so that it is ready to play. A switch
 * starts the target track, fades it in and fades the current one out on the clip's channel over
 * fadeTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMusic : MonoBehaviour {
	
	public static float fadeTime = 1f;
	
	public string levelMusicID = "music_bikinibottom_main";
	public string resultsMusicID = "music_centralpark_main";
	public string beforeRaceMusicID = "music_beforeRaceStarts";
	
	public static string levelMusic;
	public static string resultsMusic;
	public static string beforeRaceMusic;
	
	static Dictionary<string, AudioSource> tracks;
	static Dictionary<string, ManagedClip> clips;
	
	static string currentTune;
	
	void Start () {
		Initialize();
	}
	
	void Initialize() {
		
		levelMusic = levelMusicID;
		resultsMusic = resultsMusicID;
		beforeRaceMusic = beforeRaceMusicID;
		
		// Add throws if two of the IDs are equal.
		clips = new Dictionary<string, ManagedClip>();
		clips.Add(levelMusic, 		ManagedAudio.GetClip(levelMusic));
		clips.Add(resultsMusic, 	ManagedAudio.GetClip(resultsMusic));
		clips.Add(beforeRaceMusic, 	ManagedAudio.GetClip(beforeRaceMusic));
		
		tracks = new Dictionary<string, AudioSource>();
		tracks.Add(levelMusic, 		clips[levelMusic].PlayLooping());
		tracks.Add(resultsMusic, 	clips[resultsMusic].PlayLooping());
		tracks.Add(beforeRaceMusic,	clips[beforeRaceMusic].PlayLooping());
		
		tracks[levelMusic].Stop();
		tracks[resultsMusic].Stop();
		tracks[beforeRaceMusic].Stop();
		
		currentTune = null;
	}
	
	public static void PlayMusic(string trackname) {
		
		CrossFade(currentTune, trackname);
		
		currentTune = trackname;
	}
	
	public static void FadeoutCurrent() {
		// An empty target means only the fade-out runs; currentTune is left as it was.
		CrossFade(currentTune, string.Empty);
	}
	
	private static void CrossFade(string currentT, string targetT) {
		
		if (targetT != string.Empty) {
			// Play is called on the target before the equality check, even when it is already the
			// current track.
			tracks[targetT].Play();
		}
	
		// When the target is already current, no fade runs.
		if (currentT == targetT) {
			return;
		}
		
		if (targetT != string.Empty) {
			clips[targetT].channel.FadeSingleSource(clips[targetT], tracks[targetT], 1, fadeTime);
		}
		
		// currentTune is null only before the first PlayMusic.
		if (currentT != null) {
			clips[currentT].channel.FadeSingleSource(clips[currentT], tracks[currentT], 0, fadeTime);
		}
	}
}
