/*
 * Sets the shared static lap target to 10000 at start, far beyond the default of 3.
 */
using UnityEngine;

public class InfiniteLaps : MonoBehaviour {
	void Start () {
		LevelInformation.lapsToWin = 10000;
	}
}
