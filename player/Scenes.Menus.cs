// The menu scenes after the first loading screen: track selection with the menu parts it loads, and the
// level loading screen.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
	static void RegisterMenus() {
		Application.RegisterScene("_TrackSelectionScreen", TrackSelectionScreen);
		Application.RegisterScene("_LevelLoadingScreen", LevelLoadingScreen);
		foreach (Levels.LevelData level in Tracks()) Application.RegisterScene(level.levelName, RaceLevel);
		Application.RegisterScene("_MenuParts", MenuParts);
	}

	static void TrackSelectionScreen() {
		Loader("_MenuParts");
		LoadingBar();
		new GameObject("LoadingProgress").AddComponent<LoadingProgress>().barFG = Art("loading_bar_fg", 390, 20);
		ScrollingBackground background = new GameObject("ScrollingBackground").AddComponent<ScrollingBackground>();
		background.bgElementName = "BACKGROUND";
		background.tile = Art("menu_tile", 64, 64);
		Element("BACKGROUND", 0, 0, 950, 500, null);
		new GameObject("MenuMusic").AddComponent<MenuMusic>();
		Buttons();
	}

	/// <summary>The parts the menus share, loaded by their loaders: the levels and cups.</summary>
	static void MenuParts() {
		Levels levels = new GameObject("_MenuParts").AddComponent<Levels>();
		levels.levelData = Tracks();
		Levels.TournamentData cup = new Levels.TournamentData();
		cup.cupImage = Art("cup_sunshine", 150, 150);
		cup.cupNameID = "CUP_SUNSHINE";
		cup.indices = new List<int> { 0, 1 };
		levels.tournamentData = new List<Levels.TournamentData> { cup };
	}

	/// <summary>The tracks in rank order; each one's level scene is named by levelName.</summary>
	static List<Levels.LevelData> Tracks() {
		return new List<Levels.LevelData> { Track("Harbour", 1), Track("Forest", 2), Track("Canyon", 3) };
	}

	static Levels.LevelData Track(string name, int rank) {
		Levels.LevelData level = new Levels.LevelData();
		level.rank = rank;
		level.levelName = name;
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
	static void Loader(params string[] scenes) {
		GameObject loader = new GameObject("Loader");
		loader.tag = "Loader";
		loader.AddComponent<AdditiveSceneLoader>().scenes.AddRange(scenes);
	}

	/// <summary>The loading bar's elements, as every loading screen lays them out.</summary>
	static void LoadingBar() {
		Element("LOADINGTEXT", 375, 320, 200, 30, Art("loading_text", 200, 30));
		Element("LOADINGBAR", 275, 360, 400, 30, Art("loading_bar", 400, 30));
		Element("LOADINGBAR_FG", 280, 365, 390, 20, null);
	}
}
