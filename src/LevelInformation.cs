/*
 * Holds static level limits; Awake copies this scene's inspector environment into the static field
 * for other code to read.
 */
using UnityEngine;

public class LevelInformation : MonoBehaviour {
	public static float maxScore = 750000;
	public static float maxTime = 8 * 60;
	public static int lapsToWin = 3;
	public Environment environmentType = environment;
	public static Environment environment = Environment.water;

	void Awake () {
		environment = environmentType;
	}
}
