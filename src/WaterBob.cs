/*
 * Only stores a water level height, -5.1 by default.
 */
using UnityEngine;

public class WaterBob : MonoBehaviour {
	
	public float waterLevel = -5.1f;
}
