// The player's scenes: each builds only the objects, tags and field values that the scripts look up.
using UnityEngine;

public static partial class Scenes {
	public static void Register() {
		Application.RegisterScene("_LoadingScreen", LoadingScreen);
	}

	/// <summary>Scene 0, the first loading screen.</summary>
	static void LoadingScreen() {
		new GameObject("LoadingScreen");
	}
}
