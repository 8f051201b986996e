using UnityEngine;
using Xunit;

public class DrivingTests {
	/// <summary>Loads a track's level with no car chosen (its first car is the player's, the others AI) and the menus' gravity.</summary>
	internal static GameObject LoadRace() {
		Player.Start();
		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Horizontal", 0);
		CarSelection.Clear();
		Physics.gravity = GameSettings.gravity;
		Player.Execute("load Harbour");
		Player.Frames(5);
		return GameObject.FindWithTag("Player");
	}

	static Vector3 Waypoint(int number) {
		return GameObject.Find("Waypoint " + number).transform.position;
	}

	/// <summary>Moves the car onto each waypoint in turn, a few frames on each.</summary>
	static void Pass(GameObject car, Vector3 offset, params int[] waypoints) {
		foreach (int n in waypoints) {
			car.transform.position = Waypoint(n) + offset + Vector3.up * 0.3f;
			Player.Frames(3);
		}
	}

	[Fact]
	public void ThrottleMovesThePlayersCarForwardAndSteeringTurnsIt() {
		GameObject car = LoadRace();
		Vector3 start = car.transform.position, forward = car.transform.forward;
		Input.SetAxis("Vertical", 1);
		Player.Frames(90);
		Assert.True(Vector3.Dot(car.transform.position - start, forward) > 8);
		Assert.InRange(car.transform.position.y, -0.5f, 0.5f);

		float heading = car.transform.eulerAngles.y;
		Input.SetAxis("Horizontal", 1);
		Player.Frames(30);
		Assert.InRange(Mathf.DeltaAngle(heading, car.transform.eulerAngles.y), 20, 90);
		Assert.True(car.GetComponent<Engine>().grounded);
	}

	[Fact]
	public void PassingTheWaypointsInOrderCompletesALapAndInTheWrongOrderDoesNot() {
		GameObject car = LoadRace();
		RacePosition position = car.GetComponent<RacePosition>();
		RacePhase race = GameObject.FindWithTag("Race").GetComponent<RacePhase>();
		Pass(car, Vector3.zero, 0);
		Assert.Equal(1, position.currentLap);

		Pass(car, Vector3.zero, 3, 2, 1, 0);
		Assert.Equal(1, position.currentLap);
		Assert.Empty(race.results[0].lapTimes);

		Pass(car, Vector3.zero, 1, 2, 3, 0);
		Assert.Equal(2, position.currentLap);
		Assert.Single(race.results[0].lapTimes);
		Assert.Equal(1, position.currentWaypoint.number);

		car.GetComponent<Rigidbody>().velocity = (Waypoint(0) - Waypoint(1)).normalized * 10;
		Player.Frames(1);
		Assert.True(position.facingWaypoint);
	}

	[Fact]
	public void TwoCarsRankByLapThenWaypointThenDistance() {
		GameObject player = LoadRace(), rival = GameObject.FindWithTag("Racer");
		RacePosition p = player.GetComponent<RacePosition>(), r = rival.GetComponent<RacePosition>();
		Vector3 aside = Vector3.forward * 4;
		Pass(player, Vector3.zero, 0, 1, 2, 3, 0);
		Pass(rival, aside, 0, 1, 2);
		Assert.Equal(1, p.currentRank);

		Pass(rival, aside, 3, 0, 1);
		Assert.Equal(1, r.currentRank);

		rival.transform.position = Waypoint(1) + new Vector3(-10, 0.3f, -30);
		Pass(player, aside, 1);
		Assert.Equal(1, p.currentRank);
	}
}
