using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests {
	/// <summary>Drives each car through a lap of the one-lap race, in turn: their finishing order.</summary>
	static void Finish(params GameObject[] cars) {
		foreach (GameObject car in cars) DrivingTests.Pass(car, Vector3.zero, 0, 4, 8, 12, 0);
	}

	/// <summary>Opens car selection, picks the Rocket (the fourth car, locked until Harbour is won) and tries Next.</summary>
	static bool RocketPlayable() {
		Player.Execute("load _CarSelectionScreen");
		Player.Frames(60);
		MenuTests.ClickCar(3);
		Player.Execute("click PLAY");
		Player.Frames(40);
		return Application.loadedLevelName == "_LevelLoadingScreen";
	}

	[Fact]
	public void WinningHarbourPopsUpTheUnlockAndFreesTheRocketLosingItDoesNot() {
		LevelInformation.lapsToWin = 1;
		try {
			GameObject car = DrivingTests.LoadRace();
			Finish(GameObject.FindWithTag("Racer"), car);
			Assert.False(RocketPlayable());

			car = DrivingTests.LoadRace();
			Finish(car);
			Player.Frames(20);
			Assert.Contains(GUIPasses.lastRepaint, d => d.text == "You unlocked the Rocket!");
			ItemListing listing = GameObject.FindWithTag("ItemListing").GetComponent<ItemListing>();
			Assert.Contains(Enumerable.Range(0, 100), i => listing.PickRandom(VehicleIdentity.Marty, car.GetComponent<RacePosition>()).spawnedObjectPrefab.name == "RingMastersHat");
			Assert.True(RocketPlayable());
		}
		finally { LevelInformation.lapsToWin = 3; }
	}

	/// <summary>
	/// Waits for a cup round's race on the level, skipping its intro, finishes the cars in the given order, waits for the
	/// results and clicks on from them.
	/// </summary>
	static void Round(string level, params VehicleIdentity[] order) {
		for (int i = 0; i < 60 && !(RacePhase.inProgress && Application.loadedLevelName == level); i++) {
			Player.Execute("button Skip down");
			Player.Execute("button Skip up");
			Player.Frames(10);
		}
		Assert.Equal(level, Application.loadedLevelName);
		GameObject[] cars = GameObject.FindGameObjectsWithTag("Racer").Concat(GameObject.FindGameObjectsWithTag("Player")).ToArray();
		Finish(order.Select(id => cars.First(c => c.GetComponent<CarInterface>().vehicleID == id)).ToArray());
		Player.Frames(430);
		Player.Execute("click BACK_BTN");
		Player.Frames(2);
		Player.Execute("click CENTER_BUTTON");
	}

	[Fact]
	public void TheCupsRoundsAddFiveThreeOneByFinishAndTheFinalResultsRankTheCarsByTheStandings() {
		LevelInformation.lapsToWin = 1;
		try {
			MenuTests.GoTo("_TrackSelectionScreen");
			Player.Execute("click TOURNAMENT");
			Player.Execute("click PLAY");
			Player.Frames(60);
			Player.Execute("click PLAY");
			VehicleIdentity buggy = VehicleIdentity.Marty, van = VehicleIdentity.Melman, wagon = VehicleIdentity.Gloria, tractor = VehicleIdentity.DuBois;
			Round("Harbour", buggy, van, tractor, wagon);
			Round("Forest", van, tractor, buggy, wagon);
			Assert.Equal(new[] { van + " 8", buggy + " 6", tractor + " 4", wagon + " 0" }, Levels.standings.standings.Select(s => s.id + " " + s.totalScore));

			Player.Frames(60);
			Assert.Equal("_TournamentResult", Application.loadedLevelName);
			TournamentResultScreen screen = Object.FindObjectOfType(typeof(TournamentResultScreen)) as TournamentResultScreen;
			Assert.Equal(new[] { van, buggy, tractor }, screen.rankIcons.Select(r => r.car.vehicleID));
			Player.Frames(10);
			Assert.All(screen.rankIcons, r => Assert.Equal(r.attachpoint.position.x, r.car.transform.position.x, 1));
			// The fourth (set up before the third) on the fourth location, the Rocket, which sat the cup out, on the fifth.
			Assert.All(GameObject.FindGameObjectsWithTag("Racer"), c => Assert.Equal(50 + 50 * ((Levels.standings.GetRank(c.GetComponent<CarInterface>().vehicleID) + 5) % 5), c.transform.position.x, 1));
			Player.Execute("click PLAY");
			Player.Frames(60);
			Assert.Equal("_TrackSelectionScreen", Application.loadedLevelName);
			Player.Execute("click SINGLE_RACE");
		}
		finally {
			LevelInformation.lapsToWin = 3;
			LevelLoadingScreen.tournament = null;
		}
	}
}
