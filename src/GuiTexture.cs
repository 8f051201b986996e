/*
 * Draws a fixed texture at a named Master2D element, at GUI depth 30.
 */
using UnityEngine;

public class GuiTexture : MonoBehaviour {
	public string element2DName;
    public Texture2D texture;
	
	void OnGUI () {
		GUI.depth = 30;
		GUI.DrawTexture(Master2D.Rectangle(element2DName), texture);
	}
}
