/*
 * Tests of level phases, of the encrypted prefs store and of serialized structures. Parallel runs
 * are turned off for the whole assembly, as the tests call static members such as PlayerPrefs and
 * Player.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CoreTests {
	/// <summary>
	/// A phase that counts how many times it is activated.
	/// </summary>
	class Phase : LevelPhase {
		public int activations;
		public override void OnActivate() { activations++; }
	}

	static Phase NewPhase(string name) {
		return new GameObject(name).AddComponent<Phase>();
	}

	[Fact]
	public void CompletingAPhaseStartsItsUnlocksAndStopsItsDeactivates() {
		Player.Start();
		Phase intro = null, race = null, music = null, retry = null;
		PlayerLoop.Build(() => {
			intro = NewPhase("Intro"); race = NewPhase("Race"); music = NewPhase("Music"); retry = NewPhase("Retry");
			// intro is set running through _running and music through running; the first frame
			// activates each of them once.
			intro._running = true;
			music.running = true;
			intro.unlocks.Add(race);
			intro.deactivates.Add(music);
			race.unlockOnFailure.Add(retry);
		});
		Player.Frames(1);
		Assert.Equal(1, intro.activations);
		Assert.Equal(1, music.activations);
		Assert.True(music.running);

		// Completing intro stops it, starts race, which it unlocks, and stops music, which it
		// deactivates; retry is only in race's failure list, so it stays off until race fails.
		intro.completed = true;
		Assert.False(intro.running);
		Assert.True(race.running);
		Assert.False(music.running);
		Assert.False(retry.running);

		race.failed = true;
		Assert.False(race.running);
		Assert.True(retry.running);
		Assert.Equal(1, retry.activations);
	}

	[Fact]
	public void EncryptedPrefsReadBackAndRejectATamperedHash() {
		PlayerPrefs.DeleteAll();
		EncryptedPrefs.Set("_audio", "0");
		EncryptedPrefs.Set("level1", "True");
		Assert.Equal("0", EncryptedPrefs.Get("_audio"));
		Assert.True(EncryptedPrefs.GetBool("level1"));

		// Changing every '0' in the stored pairs breaks their match with the stored hash, so a
		// read then gives the default it is passed or throws KeyNotFoundException when it has
		// none.
		PlayerPrefs.SetString("_ep", PlayerPrefs.GetString("_ep").Replace("0", "1"));
		Assert.Equal("none", EncryptedPrefs.Get("_audio", "none"));
		Assert.Throws<KeyNotFoundException>(() => EncryptedPrefs.Get("level1"));
	}

	[Fact]
	public void EncryptedPrefsKeepTheStoredPairsWhenASessionSetsBeforeItGets() {
		PlayerPrefs.DeleteAll();
		EncryptedPrefs.Set("_csl", "2");
		string pairs = PlayerPrefs.GetString("_ep"), sum = PlayerPrefs.GetString("_sp");
		PlayerPrefs.DeleteAll();
		// A read on an empty store, then the earlier pairs and hash put back, then a write: the
		// value stored before must survive, so the write must not replace the restored pairs with
		// the empty store held in memory.
		EncryptedPrefs.Get("_audio", "1");
		// The next session reads the store from its file; memory holds none of it yet.
		PlayerPrefs.SetString("_ep", pairs);
		PlayerPrefs.SetString("_sp", sum);
		EncryptedPrefs.Set("_audio", "0");
		Assert.Equal("2", EncryptedPrefs.Get("_csl"));
	}

	[System.Serializable]
	class Standings { public Dictionary<string, int> points = new Dictionary<string, int>(); }

	[Fact]
	public void SerializedStructureRoundTrip() {
		Standings s = new Standings();
		s.points["Player"] = 8;
		SerializedStructure stored = new SerializedStructure(s);
		// A dictionary inside the stored object must come back with its entry intact.
		Assert.Equal(8, stored.Get<Standings>().points["Player"]);
	}
}
