// Stand-in for Unity's Standard Assets image effects (ImageEffectBase, MotionBlur, ColorCorrectionEffect):
// plain holders of their settings, as the engine stand-in renders nothing.
using UnityEngine;

/// <summary>The base of the camera image effects: the effect's shader and the material made from it.</summary>
public class ImageEffectBase : MonoBehaviour {
	public Shader shader;
	Material m_Material;
	protected Material material {
		get {
			if (m_Material == null) {
				m_Material = new Material(shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}
}

public class MotionBlur : ImageEffectBase {
	public float blurAmount;
}

/// <summary>lerp: how far the picture is taken toward the corrected colours (0 none, 1 full).</summary>
public class ColorCorrectionEffect : ImageEffectBase {
	public float lerp;
}
