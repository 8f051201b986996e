/*
 * Draws the current level's loading background on each GUI pass into the rectangle Master2D
 * returns for element2DName.
 */
using UnityEngine;

public class LoadingTexture : MonoBehaviour {
	public string element2DName;
	private Texture2D texture;
	
	void OnGUI() {
		texture = LevelLoadingScreen.level.loadingScreenBackground;
		GUI.depth = 30;
		GUI.DrawTexture(Master2D.Rectangle(element2DName), texture);
	}
}
