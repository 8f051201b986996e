/*
 * Drives the menus through clicks, keys and axes, and checks the last repaint's drawings. Texts
 * and Drawn read the texts and texture names drawn. GoTo starts the game for a new user and clicks
 * on to track or car selection, and ClickCar clicks a car in the 2 by 2 menu; ProgressTests uses
 * GoTo and ClickCar as well.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {
	static string[] Texts() {
		return GUIPasses.lastRepaint.Where(d => d.text != null).Select(d => d.text).ToArray();
	}

	/// <summary>Starts the game for a new user and clicks through the menus to track selection, or on to car selection.</summary>
	internal static void GoTo(string screen) {
		Player.Start();
		PlayerPrefs.DeleteAll();
		Player.Frames(70);
		Player.Execute("click STARTBUTTON");
		Player.Frames(60);
		// PLAY on track selection moves on to car selection only when that screen is asked for.
		if (screen == "_CarSelectionScreen") {
			Player.Execute("click PLAY");
			Player.Frames(60);
		}
	}

	static bool Drawn(string texture) {
		return GUIPasses.lastRepaint.Any(d => d.texture != null && d.texture.name == texture);
	}

	/// <summary>Clicks a car's button in car selection's 2 x 2 menu; the screen follows a frame later.</summary>
	internal static void ClickCar(int index) {
		// index % 2 is the column and index / 2 the row, so car 3 is cell (1, 1) and car 2 is cell
		// (0, 1).
		Player.Click(Master2D.Rectangle("ELASTIC_MENU", index % 2, index / 2).center);
		Player.Frames(1);
	}

	[Fact]
	public void BeginGameLeadsFromTheFilledBarToTrackSelection() {
		Player.Start();
		Player.Frames(30);
		Assert.Contains(GUIPasses.lastRepaint, d => d.texture != null && d.texture.name == "loading_bar_fg");
		Assert.DoesNotContain("Begin game", Texts());
		Player.Frames(40);
		// Begin game appears only after the bar, 70 frames in.
		Assert.Contains("Begin game", Texts());
		Player.Execute("click STARTBUTTON");
		Player.Frames(40);
		Assert.Equal("_TrackSelectionScreen", Application.loadedLevelName);
		Assert.True(Hierarchy.GetComponentWithTag<AdditiveSceneLoader>("Loader").ready);
		Assert.Equal(3, Levels.all.Count);
	}

	[Fact]
	public void TheKeyboardSelectsAButtonWithTheArrowsAndPressesItWithReturn() {
		// selection is static, so it is reset before starting.
		LevelSelect.selection = 0;
		Player.Start();
		Input.mousePosition = Vector3.zero;
		Player.Frames(70);
		Player.Execute("key Return up");
		Player.Frames(40);
		// Return on the start screen leads to _LoadingScreen; the Vertical axis then moves the
		// selection before Return leads on.
		Assert.Equal("_LoadingScreen", Application.loadedLevelName);
		Player.Execute("axis Vertical 1");
		Player.Frames(2);
		Player.Execute("axis Vertical 0");
		Player.Execute("key Return up");
		Player.Frames(40);
		Assert.Equal("_TrackSelectionScreen", Application.loadedLevelName);

		// The first arrow selects the first button drawn, the first track's dot; the next moves to the second's.
		for (int i = 0; i < 2; i++) {
			Player.Execute("axis Horizontal 1");
			Player.Frames(2);
			Player.Execute("axis Horizontal 0");
			Player.Frames(2);
		}
		Assert.Equal("DOT_AREA1", ButtonManager.currentHighlight);
		Player.Execute("key Return up");
		Player.Frames(2);
		// Return on the second track's dot selects track 1.
		Assert.Equal(1, LevelSelect.selection);
	}

	[Fact]
	public void LevelLoadingShowsTheLevelsTipsBeforeTheGeneralOnes() {
		GoTo("_TrackSelectionScreen");
		LevelLoadingScreen.level = Levels.all[0];
		Player.Execute("load _LevelLoadingScreen");
		Player.Frames(50);
		string[] harbour = { "Lorvodor: Watch out for the ships in the harbour!", "Lorvodor: Falling into the water costs you time." };
		string shown = Texts().Last(t => t.StartsWith("Lorvodor: "));
		Tips tips = Hierarchy.GetComponentWithTag<Tips>("Tips");
		// tip gives another tip each time it is read. The screen showed one harbour tip and this
		// read gives the other, in either order, and the read below gives a general one.
		Assert.Equal(harbour.OrderBy(t => t), new[] { shown, tips.tip }.OrderBy(t => t));
		Assert.DoesNotContain(tips.tip, harbour);
		tips.GetTipsForLevel("Harbour");
		// After GetTipsForLevel, five reads give five different tips.
		Assert.Equal(5, Enumerable.Range(0, 5).Select(i => tips.tip).Distinct().Count());
	}

	[Fact]
	public void TheArrowChangesTheTrackWrappingAtTheEndsAndNextStoresItForTheLevelLoading() {
		LevelSelect.selection = 0;
		GoTo("_TrackSelectionScreen");
		string next = Levels.all[Levels.all.Count - 1].levelName;
		// Left from track 0 wraps to the last level, whose thumbnail and small name are then
		// drawn.
		Player.Execute("click BUTTON_LEFT");
		Player.Frames(20);
		Assert.True(Drawn(next + "_thumb") && Drawn(next + "_name_small"));
		Player.Execute("click PLAY");
		Player.Frames(5);
		Assert.Equal("_CarSelectionScreen", Application.loadedLevelName);
		Assert.Equal(next, LevelLoadingScreen.level.levelName);
	}

	[Fact]
	public void ALockedCarCannotBePlayedAndTheChoiceIsKeptUnderCslThroughBack() {
		GoTo("_CarSelectionScreen");
		ClickCar(3);
		Assert.True(Drawn("unlock_by_winning"));
		Player.Execute("click PLAY");
		Player.Frames(40);
		// PLAY on the locked car leaves car selection in place.
		Assert.Equal("_CarSelectionScreen", Application.loadedLevelName);

		ClickCar(2);
		// Choosing car 2 stores "2" under _csl, and after Back and PLAY the Wagon's name is drawn
		// again.
		Assert.Equal("2", EncryptedPrefs.Get("_csl"));
		Player.Execute("click BACK");
		Player.Frames(40);
		Assert.Equal("_TrackSelectionScreen", Application.loadedLevelName);
		Player.Execute("click PLAY");
		Player.Frames(40);
		Assert.True(Drawn("Wagon_name_big"));
	}

	[Fact]
	public void TheMenuTogglesSaveTheSoundAndSwitchTheScreen() {
		GoTo("_TrackSelectionScreen");
		GameSettings.SetAudio(GameSettings.AudioMode.on);
		Player.Execute("click SOUND");
		// With sound on, clicking SOUND stores "0" under _audio.
		Assert.Equal("0", EncryptedPrefs.Get("_audio"));
		Player.Execute("click FULLSCREEN");
		// FULLSCREEN switches to 1920 full screen, and a second click goes back to 950 wide.
		Assert.True(Screen.fullScreen && Screen.width == 1920);
		Player.Execute("click FULLSCREEN");
		Assert.Equal(950, Screen.width);
	}

	[Fact]
	public void LevelLoadingEndsInTheChosenTrackWithTheChosenCarAsThePlayersAndAICars() {
		GoTo("_CarSelectionScreen");
		ClickCar(1);
		Player.Execute("click PLAY");
		Player.Frames(200);
		Assert.Equal(LevelLoadingScreen.level.levelName, Application.loadedLevelName);
		// Car 1 becomes the player's Melman, and the other three cars are AI racers.
		Assert.Equal(VehicleIdentity.Melman, GameObject.FindWithTag("Player").GetComponent<CarInterface>().vehicleID);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Racer").Length);
	}
}
