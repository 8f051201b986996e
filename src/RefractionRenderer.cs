/*
 * Renders a quarter-resolution view into a lazily created texture in two passes and returns it.
 * Non-refraction layers are drawn first with a replacement shader over a flat clear, then
 * refraction layers are drawn over that without clearing.
 */
using UnityEngine;

public class RefractionRenderer : MonoBehaviour {
	public LayerMask refractionLayers;
	public Shader writeZ;
	/// <summary>
	/// Derived in Start as the bitwise complement of refractionLayers, so it holds every layer not
	/// marked for refraction.
	/// </summary>
	private LayerMask normalLayers;
	 
	private RenderTexture _texture;
	
	public RenderTexture texture {
		get {
			if (_texture == null) {
				// Created on first access at a quarter of the screen size with a 24-bit depth
				// buffer, e.g. 1920x1080 gives 480x270.
				_texture = new RenderTexture(Screen.width / 4, Screen.height / 4, 24);
			}
			return _texture;
		}
	}
	
	void Start () {
		normalLayers.value = ~refractionLayers.value;
	}
	
	public RenderTexture CalculateRefraction()
	{
		camera.targetTexture = texture;
		camera.backgroundColor = new Color(.5f, .5f, 1, 0);
		camera.clearFlags = CameraClearFlags.SolidColor;
		// The first pass draws only the other layers through writeZ, leaving their depth in the
		// texture for the second pass.
		camera.cullingMask = normalLayers;
		camera.RenderWithShader(writeZ, string.Empty);
		// Clearing is turned off so the refraction layers draw on top of the first pass instead of
		// erasing it.
		camera.clearFlags = CameraClearFlags.Nothing;
		camera.cullingMask = refractionLayers;
		camera.Render();
		
		return texture;
	}
}
