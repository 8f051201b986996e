/*
 * Data holder for a level's minimap: map texture, shadow texture and descriptor text.
 */
using UnityEngine;

public class MinimapForLevel : MonoBehaviour {
	public Texture2D map;
	public Texture2D mapShadow;
	public TextAsset descriptor;

}
