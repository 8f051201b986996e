/*
 * Runs races on Harbour through their phases and checks the HUD, the pause menu, AI driving and
 * cameras. Running reads a LevelPhase on a named object, and Drawn looks for a text or texture in
 * the last repaint. Tests that need one lap set LevelInformation.lapsToWin to 1 and put back 3 in
 * finally, so later tests get the full race.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests {
	static bool Running<T>(string name) where T : LevelPhase {
		return GameObject.Find(name).GetComponent<T>().running;
	}

	static bool Drawn(string text) {
		return GUIPasses.lastRepaint.Any(d => d.text == text || d.texture != null && d.texture.name == text);
	}

	[Fact]
	public void TheIntroAndCountdownLeadToTheRaceWhoseLastLapEndsInTheResultsAndMenuGoesToTrackSelection() {
		LevelInformation.lapsToWin = 1;
		try {
			Player.Start();
			PlayerPrefs.DeleteAll();
			CarSelection.Clear();
			// These are the same resets as LoadRace, but the intro is left to play.
			Physics.gravity = GameSettings.gravity;
			Player.Execute("load Harbour");
			Player.Frames(360);
			Assert.True(Running<CameraIntroPhase>("Intro"));
			Assert.Equal(GameObject.Find("Shot1").GetComponent<CameraScript>(), Camera.main.GetComponent<CameraControl>().currentScript);
			int n = 0;
			// Counts frames, up to 390, until the countdown runs; the camera must be crossfading
			// by then, and the remaining frames make 390 in all.
			for (; n < 390 && !Running<CountdownPhase>("Countdown"); n++) Player.Frames(1);
			Assert.True(Camera.main.GetComponent<CameraControl>().crossfading);
			Player.Frames(390 - n);
			// Still counting down, the race is not yet in progress; 240 frames later it is.
			Assert.True(Running<CountdownPhase>("Countdown") && !RacePhase.inProgress);
			Player.Frames(240);
			Assert.True(RacePhase.inProgress);

			GameObject car = GameObject.FindWithTag("Player");
			int completions = 0;
			GameObject.FindWithTag("Race").GetComponent<RacePhase>().onRaceComplete.Subscribe(() => completions++);
			DrivingTests.Pass(car, Vector3.zero, 0, 4, 8, 12);
			Assert.False(RacePhase.finished);
			// Four waypoints are not a lap; passing 0 finishes the one-lap race.
			DrivingTests.Pass(car, Vector3.zero, 0);
			Assert.True(RacePhase.finished && Running<FinishPhase>("Finish"));
			// A lap after the finish finishes nothing again.
			DrivingTests.Pass(car, Vector3.zero, 4, 8, 12, 0);
			Assert.Equal(1, completions);
			// Once the race is finished, the player's car is handed to AI control.
			Assert.Equal(CarControlType.AI, car.GetComponent<VehicleSetup>().controlType);
			Player.Frames(450);
			Assert.True(Running<ResultsPhase>("Results"));
			Assert.Contains(Unity3dProxy.userNameToSend, Hierarchy.GetComponentWithTag<Highscores>("Highscores").results.Select(r => r.name));
			Player.Execute("click BACK_BTN");
			Player.Frames(2);
			// After BACK_BTN the results show first place, the Buggy's name and the Menu button.
			Assert.True(Drawn("result_1") && Drawn("Buggy_name") && Drawn("Menu"));
			Assert.Contains(GUIPasses.lastRepaint, d => d.text != null && d.text.StartsWith("00:0"));
			Player.Execute("click CENTER_BUTTON");
			Player.Frames(40);
			Assert.Equal("_TrackSelectionScreen", Application.loadedLevelName);
		}
		finally { LevelInformation.lapsToWin = 3; }
	}

	[Fact]
	public void AnAICarDrivesThroughItsNextWaypointsAndIsHeldBackWhileAheadOfThePlayer() {
		DrivingTests.LoadRace();
		RacePosition ai = GameObject.FindWithTag("Racer").GetComponent<RacePosition>();
		Player.Frames(360);
		Assert.True(ai.currentLap == 1 && ai.currentWaypoint.number >= 3);
		// A negative rubberBandFactor is what marks the AI as held back while it is ahead.
		Assert.True(ai.GetComponent<VehicleControls>().rubberBandFactor < 0);
	}

	[Fact]
	public void AnAICarDrivingThroughTheJumpTriggerJumpsOffTheRoad() {
		DrivingTests.LoadRace();
		GameObject jumper = null;
		for (int i = 0; i < 240 && jumper == null; i++) {
			Player.Frames(1);
			// Finds the first racer whose jump clip is playing, searching for up to 240 frames.
			jumper = GameObject.FindGameObjectsWithTag("Racer").FirstOrDefault(c => c.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip.name == "jump"));
		}
		Assert.NotNull(jumper);
		// That racer must be within 12 units of the JumpTrigger, and above y 1 twenty frames
		// later.
		Assert.InRange(Vector3.Distance(jumper.transform.position, GameObject.Find("JumpTrigger").transform.position), 0, 12);
		Player.Frames(20);
		Assert.True(jumper.transform.position.y > 1);
	}

	[Fact]
	public void PauseStopsTimeBackToGameResumesItAndQuitRaceAsksThenLeaves() {
		GameObject car = DrivingTests.LoadRace();
		Input.SetAxis("Vertical", 1);
		Player.Frames(30);
		Player.Execute("click HUD_HELP");
		float time = Time.time;
		Vector3 at = car.transform.position;
		Player.Frames(10);
		Assert.Equal(time, Time.time);
		// While the game is paused, neither Time.time nor the car's position changes over 10
		// frames.
		Assert.Equal(at, car.transform.position);
		Assert.True(Drawn("Back to game"));
		Assert.Single(GUIPasses.lastRepaint, d => d.texture != null && d.texture.name == "controls_nohint");

		Player.Execute("click BACK_TO_GAME");
		Player.Frames(60);
		Assert.True(Time.time > time && car.transform.position != at);
		// After resuming, the lap icon is fully opaque again.
		Assert.Equal(1f, GameObject.FindWithTag("HUD").GetComponent<HUD>().laps.alpha);

		Player.Execute("click HUD_HELP");
		Player.Execute("click HUD_EXIT_GAME");
		Assert.True(Drawn("quit_race_question"));
		// BUTTON_LEFT answers the quit question and leads to track selection.
		Player.Execute("click BUTTON_LEFT");
		Player.Frames(40);
		Assert.Equal("_TrackSelectionScreen", Application.loadedLevelName);
	}

	[Fact]
	public void TheHUDShowsTheRankLapAndRaceTimeDigits() {
		GameObject car = DrivingTests.LoadRace();
		HUD hud = GameObject.FindWithTag("HUD").GetComponent<HUD>();
		Player.Frames(150);
		// Icon frames count from zero, so rank 1 shows frame 0.
		Assert.Equal(car.GetComponent<RacePosition>().currentRank - 1, Player.Frame(hud.ranking));
		DrivingTests.Pass(car, Vector3.zero, 0, 4, 8, 12, 0);
		Player.Frames(20);
		// After one lap the laps icon shows frame 1.
		Assert.Equal(1, Player.Frame(hud.laps));
		Assert.Equal(0, Player.Frame(hud.ranking));
		float time = GameObject.FindWithTag("Race").GetComponent<RacePhase>().timer.time;
		Assert.True(time > 2f);
		int[] shown = hud.secondDigits.Concat(hud.milliSecondsDigits).Select(Player.Frame).ToArray();
		// For a race time of 12.37 the digits are 1, 2 and 3: the tens and units of the seconds,
		// then the first decimal.
		Assert.Equal(new[] { (int)time / 10, (int)time % 10, (int)(time % 1f * 10) }, shown);
	}

	[Fact]
	public void AHUDIconCroppedToItsUpperHalfShowsItInPlaceAndUncroppedItsWholeFrameAgain() {
		DrivingTests.LoadRace();
		HUDIcon lap = GameObject.FindWithTag("HUD").GetComponent<HUD>().laps;
		Player.Frames(2);
		int frame = Player.Frame(lap);
		lap.cutoffSettings.bottom = 0.5f;
		Player.Frames(2);
		Rect r = Master2D.Rectangle("HUD_LAP");
		// A bottom cutoff of 0.5 keeps the upper half, centred a quarter of the rect's height
		// below its top. GUI y counts down from the top and screen y up from the bottom, so for y
		// 20 and height 40 on a 500-high screen that is 500 - 20 - 10 = 470.
		Assert.Equal(Screen.height - r.y - r.height * 0.25f, lap.layer.HUDCamera.WorldToScreenPoint(lap.transform.position).y, 1);
		lap.cutoffSettings.bottom = 0f;
		Player.Frames(2);
		Assert.Equal(frame, Player.Frame(lap));
	}

	[Fact]
	public void TheMinimapDropsThePointerOfARacerThatLeaves() {
		DrivingTests.LoadRace();
		Object.Destroy(GameObject.Find("Van(Clone)"));
		Player.Frames(2);
		// Destroying the Van leaves three MinimapPointer icons.
		Assert.Equal(3, Object.FindObjectsOfType(typeof(HUDIcon)).Count(i => i.name == "MinimapPointer"));
	}

	[Fact]
	public void AfterTheFinishARoadsideTriggerCutsTheMainCameraToItsRoadsideCameraOnTheCar() {
		LevelInformation.lapsToWin = 1;
		try {
			GameObject car = DrivingTests.LoadRace();
			RoadsideCameraTrigger trigger = GameObject.Find("RoadsideCameraTrigger4").GetComponent<RoadsideCameraTrigger>();
			CameraControl control = Camera.main.GetComponent<CameraControl>();
			DrivingTests.Pass(car, Vector3.zero, 0, 4);
			// Before the finish, passing waypoint 4 does not cut to the roadside camera.
			Assert.NotEqual(trigger.myCamera, control.currentScript);
			DrivingTests.Pass(car, Vector3.zero, 8, 12, 0);
			Assert.True(RacePhase.finished);
			DrivingTests.Pass(car, Vector3.zero, 4);
			Assert.Contains(control.currentScript, new CameraScript[] { trigger.myCamera, trigger.alternative });
			// After the finish, waypoint 4 brings up its camera or the alternative, targeting the
			// player's car.
			Assert.Equal(car.transform, ((TargetedCameraScript)control.currentScript).target);
		}
		finally { LevelInformation.lapsToWin = 3; }
	}
}
