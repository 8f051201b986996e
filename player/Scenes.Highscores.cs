// The highscore table, loaded whole or added over a race: one root tagged "Highscores" (what Back destroys) holding
// the table, its loader of the page's scores, the Unity3dProxy that the page answers, a camera and the layout; and the
// ButtonManager that its Back button needs (a second one, over a race, removes itself).
using UnityEngine;

public static partial class Scenes {
	static void HighscoresScreen() {
		GameObject root = new GameObject("Highscores");
		root.tag = "Highscores";
		Highscores scores = root.AddComponent<Highscores>();
		scores.loadHighscoresOnStart = true;
		HighscoreInterface table = root.AddComponent<HighscoreInterface>();
		table.highscores = scores;
		table.evenBG = Art("row_even", 160, 30);
		table.oddBG = Art("row_odd", 160, 30);
		new GameObject("Unity3dProxy").AddComponent<Unity3dProxy>().transform.parent = root.transform;
		new GameObject("HighscoreCamera").AddComponent<Camera>().transform.parent = root.transform;
		Buttons();
		Element2D[] layout = {
			Element("LEADERBOARD_HSC", 175, 10, 600, 400, Art("leaderboard", 600, 400)),
			Element("HEADER", 215, 30, 480, 30, null),
			Element("TABLE", 215, 70, 480, 300, null),
			Element("SCROLLBG", 705, 70, 30, 300, Art("scroll_bg", 30, 300)),
			Element("UP_BUTTON", 705, 70, 30, 30, Art("scroll_up", 30, 30)),
			Element("SCROLLBAR", 705, 100, 30, 240, null),
			Element("SCROLLTHUMB", 705, 100, 30, 40, Art("scroll_thumb", 30, 40)),
			Element("DOWN_BUTTON", 705, 340, 30, 30, Art("scroll_down", 30, 30)),
			Element("BACK_BTN", 375, 425, 200, 60, null) };
		foreach (Element2D e in layout) e.transform.parent = root.transform;
		layout[1].columns = layout[2].columns = 3;
		layout[2].rows = 10;
	}
}
