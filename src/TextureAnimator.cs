using UnityEngine;

/// <summary>
/// Shows one frame of a texture sheet on a renderer's material.
/// </summary>
public class TextureAnimator {
	TextureMapper mapper;
	Renderer ren;

	public TextureAnimator(int columns, int rows, Renderer ren) {
		mapper = new TextureMapper(columns, rows);
		this.ren = ren;
		ren.material.mainTextureScale = new Vector2(mapper.width, mapper.height);
	}

	public void SetFrame(int frame) {
		ren.material.mainTextureOffset = mapper.GetOffset(frame);
	}
}
