/*
 * Holds a static in-game control flag shared by all callers, starting true, with a setter.
 */
using UnityEngine;

public class ControlHandler : MonoBehaviour {
	protected static bool ingameControl = true;
	public static bool IngameControl {
		get { return ingameControl; }	
	}
	
	public static void SetIngameControls(bool state) {
		if (ingameControl != state) {
			ingameControl = state;
		}
	}
}
