// The player's scenes: each builds only the objects, tags and field values that the scripts look up.
using UnityEngine;

public static partial class Scenes {
	public static void Register() {
		Application.RegisterScene("_LoadingScreen", LoadingScreen);
		RegisterMenus();
		Application.RegisterScene("_Cars", Cars);
		Application.RegisterScene("_Highscores", HighscoresScreen);
		Application.RegisterScene("_Ambient", Ambient);
		Application.RegisterScene("_TournamentResult", TournamentResult);
	}

	/// <summary>Scene 0, the first loading screen.</summary>
	static void LoadingScreen() {
		new GameObject("LoadingScreen").AddComponent<LoadingScreen>().barFG = Art("loading_bar_fg", 390, 20);
		Buttons();
		Element("BACKGROUND", 0, 0, 950, 500, Art("loading_background", 950, 500));
		LoadingBar();
		ButtonElements("STARTBUTTON", 375, 350, 200, 60);
	}

	/// <summary>The ButtonManager that every menu scene holds; its button styles have placeholder backgrounds.</summary>
	static void Buttons() {
		ButtonManager buttons = new GameObject("ButtonManager").AddComponent<ButtonManager>();
		buttons.buttonStyle.normal.background = Art("button", 200, 60);
		buttons.buttonStyle.fontSize = 20;
		buttons.smallbuttonStyle.normal.background = Art("button_small", 150, 40);
		buttons.smallbuttonStyle.fontSize = 16;
	}

	/// <summary>A blank placeholder for a piece of art: a named, sized texture.</summary>
	static Texture2D Art(string name, int width, int height) {
		Texture2D t = new Texture2D(width, height);
		t.name = name;
		return t;
	}

	/// <summary>A Master2D layout element at a rect of the 950x500 reference screen, showing an image.</summary>
	static Element2D Element(string name, float x, float y, float width, float height, Texture2D image) {
		Element2D e = new GameObject(name).AddComponent<Element2D>();
		e.referenceRect = new Rect(x, y, width, height);
		e.content.image = image;
		return e;
	}

	/// <summary>A button's element and its text's element on the same rect.</summary>
	static void ButtonElements(string name, float x, float y, float width, float height) {
		Element(name, x, y, width, height, null);
		Element(name + "_TEXT", x, y, width, height, null);
	}
}
