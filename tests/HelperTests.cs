using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HelperTests {
	[Fact]
	public void TimerRunsForItsDurationAndItsClockKeepsCounting() {
		Player.Start();
		Timer raceClock = new Timer(0);
		Timer fakeProgress = new Timer(1f);
		Assert.False(raceClock);
		Assert.True(fakeProgress);

		Player.Frames(30);
		Assert.Equal(0.5f, fakeProgress.progress, 2);
		Assert.True(fakeProgress);

		Player.Frames(60);
		Assert.False(fakeProgress);
		Assert.Equal(1f, fakeProgress.progress);
		Assert.Equal(1.5f, raceClock.time, 2);

		Time.timeScale = 0f;
		Timer paused = new Timer(1f), real = new Timer(1f, true);
		Player.Frames(30);
		Assert.Equal(0f, paused.progress);
		Assert.Equal(0.5f, real.progress, 2);
	}

	[Fact]
	public void WeightedPickFollowsTheOddsAndSkipsZeroWeights() {
		List<string> items = new List<string> { "Speed", "Missile", "Goo" };
		List<float> odds = new List<float> { 0.75f, 0.25f, 0f };
		Dictionary<string, int> counts = new Dictionary<string, int> { { "Speed", 0 }, { "Missile", 0 }, { "Goo", 0 } };
		for (int i = 0; i < 2000; i++)
			counts[Utils.PickRandom(items, odds)]++;
		Assert.Equal(0, counts["Goo"]);
		Assert.InRange(counts["Speed"], 1400, 1600);
	}

	[Fact]
	public void CyclingWrapsAtBothEnds() {
		Assert.Equal(2, Utils.Cycle(-1, 3));
		Assert.Equal(0, Utils.Cycle(3, 3));
		Assert.Equal(2, Utils.CyclicAdd(0, -1, 3));
		Assert.Equal(1, Utils.CyclicAdd(2, 2, 3));
	}
}
