/*
 * Image effect that refreshes the refraction texture each frame and blits the screen through the
 * material, passing the bump texture, power and a one-pixel UV step (1/1920 for a 1920-wide
 * screen).
 */
using UnityEngine;

[ExecuteInEditMode()]
[AddComponentMenu("Image Effects/PostRefract")]
public class PostRefract : ImageEffectBase {
	public RefractionRenderer rennie;
	public float power = 5;
	
	void OnRenderImage(RenderTexture source, RenderTexture destination) {
		rennie.CalculateRefraction();
		material.SetTexture("_Bump", rennie.texture);
		material.SetFloat("_Power", power);
		material.SetFloat("_XFrac", 1.0f / Screen.width);
		material.SetFloat("_YFrac", 1.0f / Screen.height);
		Graphics.Blit(source, destination, material);
	}
}
