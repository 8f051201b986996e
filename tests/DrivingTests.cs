/*
 * Sets up and drives races for these and other tests. LoadRace resets prefs, input axes, the car
 * choice and gravity, loads a level, skips its intro and runs frames until the race is running,
 * then returns the Player-tagged car. Pass fakes driving by placing a car on waypoints in turn, so
 * laps and ranks can be set up without steering.
 */
using UnityEngine;
using Xunit;

public class DrivingTests {
	/// <summary>
	/// Loads a track's level for a new user with no car chosen (its first car is the player's, the others AI) and the
	/// menus' gravity, skips the intro with a key and waits out the countdown.
	/// </summary>
	internal static GameObject LoadRace(string level = "Harbour") {
		Player.Start();
		// The resets come before the load so that prefs, held axes or a car choice left by an
		// earlier test do not carry into this race.
		PlayerPrefs.DeleteAll();
		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Horizontal", 0);
		CarSelection.Clear();
		Physics.gravity = GameSettings.gravity;
		Player.Execute("load " + level);
		Player.Frames(5);
		Player.Execute("button Skip down");
		Player.Execute("button Skip up");
		RacePhase race = GameObject.FindWithTag("Race").GetComponent<RacePhase>();
		// At most 600 frames are run; if the race never starts, the car is returned anyway and the
		// calling test fails on its own asserts.
		for (int i = 0; i < 600 && !race.running; i++) Player.Frames(1);
		return GameObject.FindWithTag("Player");
	}

	internal static Vector3 Waypoint(int number) {
		return GameObject.Find("Waypoint " + number).transform.position;
	}

	/// <summary>
	/// Moves the car onto each waypoint in turn, offset in the waypoint's own axes, a few frames on each (a lap needs 4, 8,
	/// 12 and 0 of the 16).
	/// </summary>
	internal static void Pass(GameObject car, Vector3 offset, params int[] waypoints) {
		foreach (int n in waypoints) {
			// TransformPoint reads the offset in the waypoint's own axes, so Vector3.right * 4
			// lands 4 units to that waypoint's right whichever way it faces; the 0.3 lift sets the
			// car just above it.
			car.transform.position = GameObject.Find("Waypoint " + n).transform.TransformPoint(offset) + Vector3.up * 0.3f;
			Player.Frames(3);
		}
	}

	[Fact]
	public void ThrottleMovesThePlayersCarForwardAndSteeringTurnsIt() {
		GameObject car = LoadRace();
		Vector3 start = car.transform.position, forward = car.transform.forward;
		Input.SetAxis("Vertical", 1);
		Player.Frames(120);
		Assert.True(Vector3.Dot(car.transform.position - start, forward) > 8);
		Assert.InRange(car.transform.position.y, -0.5f, 0.5f);

		float heading = car.transform.eulerAngles.y;
		Input.SetAxis("Horizontal", 1);
		Player.Frames(30);
		// DeltaAngle gives the shortest signed turn from the old heading, so a wrap from 350 to 10
		// degrees counts as 20.
		Assert.InRange(Mathf.DeltaAngle(heading, car.transform.eulerAngles.y), 20, 90);
		Assert.True(car.GetComponent<Engine>().grounded);
	}

	[Fact]
	public void ANewPlayersCanyonRaceOfFourOrOfThreeMovesItsWaypointsOntoTheDetourOnLapTwoAndBackOnLapThree() {
		GameObject car = LoadRace("Canyon");
		int errors = 0;
		Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) errors++; });
		// One lap in order starts lap two, when waypoint 14 must sit at x -32.5 and the Rockslide
		// must exist; the next lap moves it back to -25 with the DetourBarrier.
		Pass(car, Vector3.zero, 0, 4, 8, 12, 0);
		Assert.Equal(-32.5f, Waypoint(14).x, 1);
		Assert.NotNull(GameObject.Find("Rockslide"));
		Pass(car, Vector3.zero, 0, 4, 8, 12, 0);
		Application.RegisterLogCallback(null);
		Assert.Equal(-25f, Waypoint(14).x, 1);
		Assert.NotNull(GameObject.Find("DetourBarrier"));
		Assert.Equal(0, errors);

		// A field of three: two racers.
		CarSelection.maxNumberOfRacers = 3;
		try {
			car = LoadRace("Canyon");
			Pass(car, Vector3.zero, 0, 4, 8, 12, 0);
			Assert.NotNull(GameObject.Find("Rockslide"));
		}
		finally { CarSelection.maxNumberOfRacers = 4; }
	}

	[Fact]
	public void PassingTheWaypointsInOrderCompletesALapAndInTheWrongOrderDoesNot() {
		GameObject car = LoadRace();
		RacePosition position = car.GetComponent<RacePosition>();
		RacePhase race = GameObject.FindWithTag("Race").GetComponent<RacePhase>();
		Pass(car, Vector3.zero, 0);
		Assert.Equal(1, position.currentLap);

		Pass(car, Vector3.zero, 12, 8, 4, 0);
		Assert.Equal(1, position.currentLap);
		Assert.Empty(race.results[0].lapTimes);

		Pass(car, Vector3.zero, 4, 8, 12, 0);
		Assert.Equal(2, position.currentLap);
		Assert.Single(race.results[0].lapTimes);
		Assert.Equal(1, position.currentWaypoint.number);

		// The car has just reached lap two, whose current waypoint is 1, so a velocity from
		// waypoint 1 back towards 0 should be flagged as moving away.
		car.GetComponent<Rigidbody>().velocity = (Waypoint(0) - Waypoint(1)).normalized * 10;
		Player.Frames(1);
		Assert.True(position.movingAwayFromWaypoint);
	}

	[Fact]
	public void TwoCarsRankByLapThenWaypointThenDistance() {
		GameObject player = LoadRace(), rival = GameObject.FindWithTag("Racer");
		rival.GetComponent<AIInput>().enabled = false;
		RacePosition p = player.GetComponent<RacePosition>(), r = rival.GetComponent<RacePosition>();
		Vector3 aside = Vector3.right * 4;
		Pass(player, Vector3.zero, 0, 4, 8, 12, 0);
		Pass(rival, aside, 0, 4, 8);
		Assert.Equal(1, p.currentRank);

		Pass(rival, aside, 12, 0, 4);
		Assert.Equal(1, r.currentRank);

		// Both cars are past waypoint 4 of lap two; the rival is 25 units off along -x and the
		// player 4 units to the waypoint's right, which leaves distance to decide the rank.
		rival.transform.position = Waypoint(4) + new Vector3(-25, 0.3f, 0);
		Pass(player, aside, 4);
		Assert.Equal(1, p.currentRank);
	}

	[Fact]
	public void TheBodyLeansAfterTheDropAtTheStartAndACarWithoutAJumpSoundJumpsAgain() {
		GameObject car = LoadRace();
		Input.SetAxis("Horizontal", 1);
		Player.Frames(30);
		Assert.True(car.transform.Find("Body").animation["leanLeft"].weight > 0);

		VehicleControls tractor = GameObject.Find("Tractor(Clone)").GetComponent<VehicleControls>();
		for (int i = 0; i < 2; i++) {
			tractor.Jump();
			Player.Frames(20);
			Assert.True(tractor.transform.position.y > 1);
			Player.Frames(150);
		}
	}
}
