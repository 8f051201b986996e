// The race level's HUD: the in-race overlay (HUD, HUDGUI and their icons, the minimap), the camera whose
// icon layer places the icons, the controls and pause overlay, the sound/fullscreen/quit/help buttons, and the
// Element2D layout of everything they draw. The intro phase looks it up in the level's first frame, so the
// level builds it itself.
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// The icons and the GuiTexture below refer to their layout only by element name, so the
	/// Element calls at the end can come after them. A name typed differently in the two places
	/// would leave an icon with no element.
	/// </summary>
	static void Hud() {
		GameObject root = new GameObject("HUD");
		root.tag = "HUD";
		HUD hud = root.AddComponent<HUD>();
		HUDGUI gui = root.AddComponent<HUDGUI>();
		Transform t = root.transform;
		// One 4 by 4 digit sheet, 16 frames, is shared by all five time icons.
		Texture2D digits = Art("hud_digits", 128, 128);
		hud.ranking = Icon(t, "HUD_RANK", Art("hud_ranks", 128, 128), 2, 2);
		hud.laps = Icon(t, "HUD_LAP", Art("hud_laps", 256, 128), 2, 2);
		// Icons made with a null texture are given none here.
		hud.portraitIcon = Icon(t, "HUD_PORTRAIT", null, 1, 1);
		hud.minuteDigits = new[] { Icon(t, "HUD_MIN0", digits, 4, 4), Icon(t, "HUD_MIN1", digits, 4, 4) };
		hud.secondDigits = new[] { Icon(t, "HUD_SEC0", digits, 4, 4), Icon(t, "HUD_SEC1", digits, 4, 4) };
		hud.milliSecondsDigits = new[] { Icon(t, "HUD_TENTHS", digits, 4, 4) };
		hud.bgIcon = Icon(t, "HUD_ITEM_BG", Art("item_bg", 90, 90), 1, 1);
		hud.itemIcon = Icon(t, "HUD_ITEM", null, 1, 1);
		hud.warningIndicator = Icon(t, "HUD_WARNING", null, 1, 1);
		hud.icon = Art("missile_warning", 64, 64);
		hud.audioIndicator = Icon(t, "HUD_SOUND", null, 1, 1);
		hud.fullScreenIndicator = Icon(t, "HUD_FULLSCREEN", null, 1, 1);
		hud.audioTextures = new[] { Art("hud_sound_off", 30, 30), Art("hud_sound_on", 30, 30) };
		hud.fullScreenTextures = new[] { Art("hud_minimize", 30, 30), Art("hud_fullscreen", 30, 30) };
		// buttons and AVIcons hold the same two icon objects as audioIndicator and
		// fullScreenIndicator.
		hud.buttons = new[] { hud.audioIndicator, hud.fullScreenIndicator };
		hud.AVIcons.AddRange(hud.buttons);
		hud.glowMaterial = new Material(Shader.Find("Glow"));
		MinimapDisplay minimap = Child(root, "Minimap", Vector3.zero).AddComponent<MinimapDisplay>();
		minimap.element2DName = "HUD_MINIMAP";
		// Both minimap icons sit on the one HUD_MINIMAP element. Only the main icon has its depth
		// changed, to 0.1.
		minimap.minimapShadowIcon = Icon(minimap.transform, "HUD_MINIMAP", null, 1, 1);
		minimap.minimapIcon = Icon(minimap.transform, "HUD_MINIMAP", null, 1, 1);
		minimap.minimapIcon.depth = 0.1f;

		gui.raceResult = Art("race_result", 300, 60);
		gui.tournamentResult = Art("tournament_result", 300, 60);
		gui.rankingBg = Art("ranking_bg", 600, 360);
		gui.resultNumbers = new Texture2D[4];
		// Index i holds the texture for place i + 1, so result_1 is at index 0 and result_4 at
		// index 3.
		for (int i = 0; i < 4; i++) gui.resultNumbers[i] = Art("result_" + (i + 1), 40, 40);
		// The chained assignment sets all three styles to a font size of 20.
		gui.popupStyle.fontSize = gui.nameStyle.fontSize = gui.timeStyle.fontSize = 20;
		gui.unlockPopups = new[] { new HUDGUI.LevelUnlockPopup { level = "Harbour", message = "UNLOCK_ROCKET" } };

		GameObject camera = new GameObject("HUDCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<HUDIconLayer>();

		// Setting a component's tag sets its GameObject's tag.
		new GameObject("Controls").AddComponent<Controls>().tag = "Controls";
		Buttons();
		AudioVideoButtons toggles = Toggles("HUD_");
		toggles.drawExit = toggles.drawHelp = true;
		toggles.exitName = "HUD_EXIT";
		toggles.helpName = "HUD_HELP";
		// The exit and help textures are each the same for normal and hover, so hovering changes
		// nothing that can be seen.
		toggles.exit = toggles.exitHover = Art("exit", 30, 30);
		toggles.help = toggles.helpHover = Art("help", 30, 30);

		Element("HUD_PORTRAIT", 20, 20, 64, 64, null);
		Element("HUD_RANK", 90, 20, 80, 64, null);
		Element("HUD_LAP", 20, 90, 150, 40, null);
		string[] time = { "HUD_MIN0", "HUD_MIN1", "HUD_SEC0", "HUD_SEC1", "HUD_TENTHS" };
		// The five time digits sit 30 px apart, 25 px wide, at x = 400, 430, 460, 490 and 520. The
		// last one ends at 545, the right edge of the HUD_TIME_BG element (390 + 155).
		for (int i = 0; i < time.Length; i++) Element(time[i], 400 + 30 * i, 15, 25, 40, null);
		GuiTexture timeFrame = root.AddComponent<GuiTexture>();
		timeFrame.element2DName = "HUD_TIME_BG";
		timeFrame.texture = Art("hud_time_bg", 160, 50);
		Element("HUD_TIME_BG", 390, 10, 155, 50, null);
		Element("HUD_ITEM_BG", 845, 60, 90, 90, null);
		Element("HUD_ITEM", 855, 70, 70, 70, null);
		Element("HUD_MINIMAP", 790, 340, 150, 150, null);
		Element("HUD_HELP", 805, 10, 30, 30, null);
		Element("HUD_EXIT", 840, 10, 30, 30, null);
		Element("LAP_POPUP", 275, 150, 400, 60, null);
		Element("SMIRK_POPUP", 275, 220, 400, 60, null);
		Element("WRONGWAY", 375, 100, 200, 80, Art("wrong_way", 200, 80));
		Element("PRESS_R_TO_RESPAWN", 325, 190, 300, 40, Art("press_r_to_respawn", 300, 40));
		// The result layout is built twice, once plain and once with a "_TOURNAMENT" suffix, and
		// each table is 4 by 4.
		foreach (string mode in new[] { "", "_TOURNAMENT" }) {
			Element("RESULT_AREA" + mode, 175, 40, 600, 360, null);
			Element("RESULT_ART" + mode, 325, 50, 300, 60, null);
			Element2D table = Element("RESULT_TABLE" + mode, 215, 130, 520, 240, null);
			table.columns = table.rows = 4;
		}
		foreach (string button in new[] { "UNHIDE_BUTTON", "CENTER_BUTTON", "MENU_BUTTON" }) {
			// With a width of 200, the three buttons span 25–225, 375–575 and 725–925. The centre
			// one is centred on the 950 px layout (375 + 100 = 475).
			float x = button == "UNHIDE_BUTTON" ? 25 : button == "CENTER_BUTTON" ? 375 : 725;
			ButtonElements(button, x, 425, 200, 60);
		}
		Element("POPUP_AREA", 275, 150, 400, 200, Art("popup_area", 400, 200));
		Element("POPUP_AREA_TEXT", 295, 170, 360, 80, Art("quit_race_question", 360, 80));
		// Both buttons sit inside the popup area: 300–450 and 500–650 across, and 270–330 down,
		// within the area's 275–675 and 150–350.
		ButtonElements("BUTTON_LEFT", 300, 270, 150, 60);
		ButtonElements("BUTTON_RIGHT", 500, 270, 150, 60);
		Element("CONTROLS_BG", 0, 0, 950, 500, Art("controls_bg", 950, 500));
		Element("CONTROLS_IMAGE", 225, 70, 500, 270, Art("controls", 500, 270));
		// The two controls images share one rectangle and differ only in their art.
		Element("CONTROLS_IMAGE_NOHINT", 225, 70, 500, 270, Art("controls_nohint", 500, 270));
		Element("CONTROLS_PAUSE_HEADER", 325, 10, 300, 50, Art("pause_header", 300, 50));
		ButtonElements("BACK_TO_GAME", 265, 360, 200, 60);
		ButtonElements("HUD_EXIT_GAME", 485, 360, 200, 60);
	}

	/// <summary>A HUD icon on an element, showing a frame of a texture sheet of columns x rows.</summary>
	static HUDIcon Icon(Transform parent, string element, Texture2D texture, int columns, int rows) {
		// The child is named after its element with " icon" added, for example "HUD_RANK icon".
		HUDIcon icon = Child(parent.gameObject, element + " icon", Vector3.zero).AddComponent<HUDIcon>();
		icon.element2DName = element;
		icon._texture = texture;
		// Player.Frame uses these counts to turn the quad's UV corner into a frame number. On a 4
		// by 4 sheet, a corner of (0.25, 0.75) gives 1 + 4 × (1 − 1) = 1.
		icon.horizontalCount = columns;
		icon.verticalCount = rows;
		return icon;
	}
}
