// The race levels. Each track's level is a placeholder here; the race level is built by the driving issue.
using UnityEngine;

public static partial class Scenes {
	static void RaceLevel() {
		new GameObject(Application.loadedLevelName);
	}
}
