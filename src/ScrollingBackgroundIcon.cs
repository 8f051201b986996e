/*
 * Animates the texture offset of the HUDIcon's first material and sets its tiling to repeatOffset.
 */
using UnityEngine;

public class ScrollingBackgroundIcon : MonoBehaviour {
	
	public Vector2 animationOffset = new Vector2(1.0f, 0.0f);
	public Vector2 repeatOffset = new Vector2(15.0f, 15.0f);
	string textureName = "_MainTex";
	Vector2 uvOffset = Vector2.zero;
	HUDIcon icon;

	void Start() {
		icon = gameObject.GetComponent<HUDIcon>();
	}
	
	void LateUpdate()  {
		// The offset accumulates at animationOffset units per second even while hidden, so the
		// motion does not jump when the renderer comes back.
		uvOffset += animationOffset * Time.deltaTime;
		
		// Checks this object's renderer but writes to the icon's renderer.
		if (renderer.enabled) {
			icon.renderer.materials[0].SetTextureScale(textureName, repeatOffset);
			icon.renderer.materials[0].SetTextureOffset(textureName, uvOffset);
		}
	}
}
