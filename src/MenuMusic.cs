/*
 * Keeps a single menu music object: later copies destroy themselves, the survivor starts looping
 * the clip one frame after Awake, and FadeOut fades that source to silence before destroying the
 * object.
 */
using UnityEngine;
using System.Collections;

public class MenuMusic : MonoBehaviour{
	public string menuMusicID = "music_mainmenu";
	public static MenuMusic instance;
	private ManagedClip menuMusic;
	private AudioSource menuMusicSource;

	void Awake() {
		if(instance == null) {
			Init();
		} else {
			Destroy(gameObject);
		}
	}

	void Init() {
		instance = this;
		StartCoroutine("WaitAndPlay");
	}

	IEnumerator WaitAndPlay() {
		yield return null;
		menuMusic = ManagedAudio.GetClip(menuMusicID);
		menuMusicSource = menuMusic.PlayLooping(gameObject, true);
		Play();
	}

	void Play() {
		if(menuMusic == null) {
			menuMusic = ManagedAudio.GetClip(menuMusicID);
		}
	}

	/// <summary>
	/// Returns null when no instance exists, so there is nothing to wait on.
	/// </summary>
	public static Coroutine FadeOut(float fadeTime) {
		if(instance == null) {
			return null; //would effectively break the game to have no one calling this
		}
		return instance.StartCoroutine("FadeOutImpl", fadeTime);
	}

	System.Collections.IEnumerator FadeOutImpl(float fadeTime) {
		yield return menuMusic.channel.FadeSingleSource(menuMusic, menuMusicSource, 0, fadeTime);

		Destroy(gameObject);
	}
}
