/*
 * Draws a tiling texture over a named 2D layout rectangle, rotated about its center and scrolling
 * vertically.
 */
using UnityEngine;

public class ScrollingBackground : MonoBehaviour {
	public float speed = 1;
	public string bgElementName;
	public float rotateAngle = 45;
	float scroll;
	Rect bgRect;
	public Texture2D tile;

	void Update () {
		// The wrap keeps scroll in 0..1, since the texture repeats each whole unit.
		scroll = (scroll + Time.deltaTime*speed) % 1;
		
		bgRect = Master2D.Rectangle(bgElementName);
		// Height is stretched by 20 percent.
		bgRect.height *= 1.2f;
	}
	
	void OnGUI () {
		GUI.depth = 2;
		GUIUtility.RotateAroundPivot(rotateAngle, Utils.Center(bgRect));
		// The 20x20 tex-coord rect repeats the tile twenty times each way, offset vertically by
		// scroll.
		GUI.DrawTextureWithTexCoords(bgRect, tile, new Rect(0, scroll, 20, 20), true);
	}
}
