// The menu scenes after the first loading screen: track selection with the menu parts it loads, car
// selection with the cars scene it loads, and the level loading screen.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// Every track's levelName maps to the same RaceLevel builder. What differs per track is read
	/// from Application.loadedLevelName inside it, such as Harbour's water environment and Canyon's
	/// route switch.
	/// </summary>
	static void RegisterMenus() {
		Application.RegisterScene("_TrackSelectionScreen", TrackSelectionScreen);
		Application.RegisterScene("_CarSelectionScreen", CarSelectionScreen);
		Application.RegisterScene("_LevelLoadingScreen", LevelLoadingScreen);
		foreach (Levels.LevelData level in Tracks()) Application.RegisterScene(level.levelName, RaceLevel);
		Application.RegisterScene("_MenuParts", MenuParts);
	}

	static void TrackSelectionScreen() {
		LevelSelect select = new GameObject("LevelSelect").AddComponent<LevelSelect>();
		// The "_MenuParts" scene this loader adds holds the Levels object that MenuParts builds,
		// with the tracks and cups.
		select.additiveSceenLoader = Menu(Play.ScreenType.levelSelect, "_MenuParts");
		select.selectDot = Art("dot_selected", 20, 20);
		select.unselectDot = Art("dot", 20, 20);
		select.tournamentBG = Art("tournament_bg", 400, 250);
		// Elements are given as x, y, width and height in the 950 by 500 layout that BACKGROUND
		// fills.
		Element("TRACK_TITLE", 325, 10, 300, 50, Art("title_track", 300, 50));
		Element("LEVEL_AREA", 275, 70, 400, 36, null);
		ButtonElements("SINGLE_RACE", 280, 73, 150, 30);
		// Placed 10 px right of SINGLE_RACE, whose 150 px width ends at 430.
		ButtonElements("TOURNAMENT", 440, 73, 150, 30);
		Element("THUMB_AREA", 275, 115, 400, 250, null);
		Element("TRACK_NAME", 375, 370, 200, 40, null);
		Element("BUTTON_LEFT", 210, 215, 50, 50, Art("arrow_left", 50, 50));
		Element("BUTTON_RIGHT", 690, 215, 50, 50, Art("arrow_right", 50, 50));
		// Element returns the Element2D, so columns and rows can be set on it directly.
		Element("DOT_AREA", 375, 415, 200, 20, null).columns = 10;
		Element("CUP_LIST", 290, 125, 200, 180, null).rows = 3;
		Element("CUP_FLASH", 480, 140, 180, 180, Art("cup_flash", 180, 180));
		Element("CUP", 495, 155, 150, 150, null);
	}

	/// <summary>
	/// What both menus hold: the loader of their additive scenes with its progress bar, the scrolling
	/// background, the music, the buttons, the Play object (Next, and Back on car selection) and the
	/// sound and fullscreen toggles.
	/// </summary>
	static AdditiveSceneLoader Menu(Play.ScreenType type, string scene) {
		// Both menu screens get the same loader, bar, background, buttons and toggles; only the
		// Play type and the additive scene differ.
		AdditiveSceneLoader loader = Loader(scene);
		LoadingBar();
		new GameObject("LoadingProgress").AddComponent<LoadingProgress>().barFG = Art("loading_bar_fg", 390, 20);
		ScrollingBackground background = new GameObject("ScrollingBackground").AddComponent<ScrollingBackground>();
		background.bgElementName = "BACKGROUND";
		background.tile = Art("menu_tile", 64, 64);
		// BACKGROUND covers the full 950 by 500 screen, and ScrollingBackground finds it by that
		// name.
		Element("BACKGROUND", 0, 0, 950, 500, null);
		new GameObject("MenuMusic").AddComponent<MenuMusic>();
		Buttons();
		Play play = new GameObject("Play").AddComponent<Play>();
		play.tag = "Play";
		play.type = type;
		ButtonElements("PLAY", 725, 425, 200, 60);
		ButtonElements("BACK", 25, 425, 200, 60);
		Toggles("");
		return loader;
	}

	/// <summary>The sound and fullscreen toggles, on the elements PREFIX + "SOUND" and "FULLSCREEN" at the top right.</summary>
	static AudioVideoButtons Toggles(string prefix) {
		AudioVideoButtons toggles = new GameObject("AudioVideoButtons").AddComponent<AudioVideoButtons>();
		// The hover textures equal the plain ones, so hovering changes nothing visible.
		toggles.drawSound = toggles.drawFullscreen = true;
		toggles.soundName = prefix + "SOUND";
		toggles.fullscreenName = prefix + "FULLSCREEN";
		toggles.audioOn = toggles.audioOnHover = Art("sound_on", 30, 30);
		toggles.audioOff = toggles.audioOffHover = Art("sound_off", 30, 30);
		toggles.fullscreen = toggles.fullscreenHover = Art("fullscreen", 30, 30);
		toggles.minimize = toggles.minimizeHover = Art("minimize", 30, 30);
		// The two 30 px buttons sit 5 px apart, and FULLSCREEN ends at 940, 10 px from the right
		// edge.
		Element(prefix + "SOUND", 875, 10, 30, 30, null);
		Element(prefix + "FULLSCREEN", 910, 10, 30, 30, null);
		return toggles;
	}

	static void CarSelectionScreen() {
		CarSelectionScreen screen = new GameObject("CarSelectionScreen").AddComponent<CarSelectionScreen>();
		// This screen's loader adds "_Cars", the scene Cars builds with the car prefabs.
		Menu(Play.ScreenType.carSelect, "_Cars");
		screen.carParent = new GameObject("Turntable").transform;
		screen.eMenu = new GameObject("ElasticMenu").AddComponent<ElasticMenu>();
		screen.barBG = Art("stat_bar", 230, 20);
		screen.barFG = Art("stat_bar_fg", 220, 12);
		screen.lockedIcon = Art("locked", 80, 80);
		screen.unlockImage = Art("unlock_by_winning", 300, 50);
		screen.normalBG = Art("car_button", 100, 100);
		screen.selectedBG = Art("car_button_selected", 100, 100);
		Element("SELECTION_TITLE", 325, 10, 300, 50, Art("title_car", 300, 50));
		Element("STATS", 40, 110, 260, 180, Art("stats", 260, 180));
		string[] stats = { "ACCEL", "SPEED", "HANDLING" };
		// Each stat row is 55 px below the last. For SPEED, at i = 1, the title is at y 175, the
		// bar at 200 and its foreground at 204, which leaves the foreground inset 5 px left and
		// right and 4 px top and bottom inside the 230 by 20 bar.
		for (int i = 0; i < 3; i++) {
			Element("STAT_" + stats[i] + "_TITLE", 55, 120 + 55 * i, 230, 20, Art("stat_" + stats[i].ToLowerInvariant(), 230, 20));
			Element("STAT_" + stats[i] + "_BAR", 55, 145 + 55 * i, 230, 20, null);
			Element("STAT_" + stats[i] + "_BAR_FG", 60, 149 + 55 * i, 220, 12, null);
		}
		Element("DRIVER_NAME", 325, 360, 300, 50, null);
		Element2D grid = Element("ELASTIC_MENU", 690, 110, 200, 300, null);
		grid.columns = 2;
		// Two columns by three rows give six cells for the five prefabs in Cars.
		grid.rows = 3;
	}
	/// <summary>The parts the menus share, loaded by their loaders: the levels and cups.</summary>
	static void MenuParts() {
		Levels levels = new GameObject("_MenuParts").AddComponent<Levels>();
		// Tracks builds a fresh list on each call; the cup's indices 0 and 1 are positions in it,
		// which are Harbour and Forest.
		levels.levelData = Tracks();
		Levels.TournamentData cup = new Levels.TournamentData();
		cup.cupImage = Art("cup_sunshine", 150, 150);
		cup.cupNameID = "CUP_SUNSHINE";
		cup.indices = new List<int> { 0, 1 };
		levels.tournamentData = new List<Levels.TournamentData> { cup };
	}

	/// <summary>The tracks in rank order; each one's level scene is named by levelName.</summary>
	static List<Levels.LevelData> Tracks() {
		// Ranks follow the list order: 1, 2, 3.
		return new List<Levels.LevelData> { Track("Harbour", 1), Track("Forest", 2), Track("Canyon", 3) };
	}

	static Levels.LevelData Track(string name, int rank) {
		Levels.LevelData level = new Levels.LevelData();
		level.rank = rank;
		level.levelName = name;
		// For "Harbour" the screen ID is LEVEL_HARBOUR and the art names start with "Harbour_";
		// ToUpperInvariant keeps the ID the same in any culture.
		level.screenID = "LEVEL_" + name.ToUpperInvariant();
		level.mainMenuThumb = Art(name + "_thumb", 400, 250);
		level.loadingScreenBackground = Art(name + "_loading", 950, 500);
		level.levelNameImageBig = Art(name + "_name_big", 300, 60);
		level.levelNameImageSmall = Art(name + "_name_small", 200, 40);
		return level;
	}

	static void LevelLoadingScreen() {
		Tips tips = new GameObject("Tips").AddComponent<Tips>();
		tips.tag = "Tips";
		tips.generalTips.tipIDs = new List<string> { "TIP_JUMP", "TIP_ITEMS", "TIP_BOOST" };
		TipSet harbour = new TipSet();
		// The set's levelName matches the Harbour track's levelName, so these tips go with that
		// track.
		harbour.levelName = "Harbour";
		harbour.tipIDs = new List<string> { "TIP_HARBOUR_SHIPS", "TIP_HARBOUR_WATER" };
		tips.levelTipSets.Add(harbour);
		LevelLoadingScreen screen = new GameObject("LevelLoadingScreen").AddComponent<LevelLoadingScreen>();
		screen.barFG = Art("loading_bar_fg", 390, 20);
		screen.tips = tips;
		new GameObject("DrawBackground").AddComponent<DrawBackground>();
		new GameObject("LoadingTexture").AddComponent<LoadingTexture>().element2DName = "LEVEL_PICTURE";
		new GameObject("MenuMusic").AddComponent<MenuMusic>();
		Element("BACKGROUND", 0, 0, 950, 500, null);
		Element("LEVEL_PICTURE", 325, 60, 300, 160, null);
		Element("TIP", 175, 240, 600, 60, null);
		LoadingBar();
	}

	/// <summary>The object tagged "Loader" that loads the scenes additively at start.</summary>
	static AdditiveSceneLoader Loader(params string[] scenes) {
		GameObject loader = new GameObject("Loader");
		loader.tag = "Loader";
		AdditiveSceneLoader additive = loader.AddComponent<AdditiveSceneLoader>();
		// Scenes are kept in the order given; the menus and the race level each pass one.
		additive.scenes.AddRange(scenes);
		return additive;
	}

	/// <summary>The loading bar's elements, as every loading screen lays them out.</summary>
	static void LoadingBar() {
		Element("LOADINGTEXT", 375, 320, 200, 30, Art("loading_text", 200, 30));
		Element("LOADINGBAR", 275, 360, 400, 30, Art("loading_bar", 400, 30));
		// The foreground sits 5 px inside the 400 by 30 bar on every side: x 280 = 275 + 5, and
		// width 390 = 400 - 10.
		Element("LOADINGBAR_FG", 280, 365, 390, 20, null);
	}
}
