/*
 * Tests of sound: turning audio off silences both channels and a playing source and is kept in
 * prefs, the menu music fades out over the time given, and a one-shot source goes when its clip
 * ends.
 */
using UnityEngine;
using Xunit;

public class AudioTests {
	[Fact]
	public void AudioOffSilencesBothChannelsAndIsKeptInPrefs() {
		Player.Start();
		// Clears stored prefs so the mode read back later can only come from what this test saves.
		PlayerPrefs.DeleteAll();
		GameSettings.SetAudio(GameSettings.AudioMode.on);
		ManagedClip beep = ManagedAudio.GetClip("startbeeplow");
		AudioSource source = beep.PlayLooping();
		Assert.Equal(beep.desiredVolume, source.volume);

		Assert.Equal(GameSettings.AudioMode.off, GameSettings.ToggleAudio());
		Assert.Equal(0f, Channels.GetChannel("sfx").masterVolume);
		Assert.Equal(0f, Channels.GetChannel("music").masterVolume);
		Assert.Equal(0f, source.volume);

		// Sets the mode in memory back to on and raises the sfx volume, then loads the settings:
		// the stored off must win and silence the source again.
		GameSettings.audioMode = GameSettings.AudioMode.on;
		Channels.SetVolumeForChannel(Channels.GetChannel("sfx"), 1f);
		GameSettings.Load();
		Assert.Equal(GameSettings.AudioMode.off, GameSettings.audioMode);
		Assert.Equal(0f, source.volume);
		Assert.Null(ManagedAudio.GetClip("no such sound"));
	}

	[Fact]
	public void MenuMusicLoopsThenFadesOutOverItsDuration() {
		Player.Start();
		GameSettings.SetAudio(GameSettings.AudioMode.on);
		PlayerLoop.Build(() => new GameObject("Music").AddComponent<MenuMusic>());
		Player.Frames(2);
		AudioSource source = GameObject.Find("Music").audio;
		ManagedClip music = ManagedAudio.GetClip("music_mainmenu");
		Assert.True(source.isPlaying && source.loop);
		Assert.Equal(music.desiredVolume, source.volume);

		// With frames of 1/60 s, 30 frames are half of the one-second fade, so the volume is about
		// half, to two decimal places; by 62 frames the fade is over, the source is silent and its
		// object is gone.
		MenuMusic.FadeOut(1f);
		Player.Frames(30);
		Assert.Equal(music.desiredVolume / 2, source.volume, 2);
		Player.Frames(32);
		Assert.Equal(0f, source.volume);
		Assert.Null(GameObject.Find("Music"));
	}

	[Fact]
	public void OneShotSourceGoesWhenItsClipEnds() {
		Player.Start();
		GameObject cow = new GameObject("Cow");
		AudioSource source = ManagedAudio.GetClip("cow-hits-car").PlayOnce(cow);
		Player.Frames(50);
		// Assert.True and Assert.False use the Unity object's bool conversion, so the source still
		// exists after 50 frames and is gone by 60: the clip ends between the two.
		Assert.True(source);
		Player.Frames(10);
		Assert.False(source);
	}
}
