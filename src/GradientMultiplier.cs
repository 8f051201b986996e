/*
 * An image effect that multiplies the rendered image by a vertical colour gradient running from
 * bottom to top. The 1-pixel-wide gradient texture is rebuilt only when the colours or the size
 * change. A single static material, built from the inline shader string, does the multiply during
 * a Blit. Start turns the component off when image effects or that shader are not supported.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/GradientMultiplier")]
public class GradientMultiplier : MonoBehaviour
{
    public int gradientSize = 32;
    public Color top;
    public Color bottom;

    private Color _gt = Color.clear;
    private Color _gb = Color.clear;
    private int _gs = -1;
    private Texture2D _grad = null;

    private Texture2D gradient
    {
        get
        {
            // The cached copies _gt, _gb and _gs start at clear, clear and -1, so the first access
            // always builds the texture.
            if(top != _gt || bottom != _gb || _grad == null || _gs != gradientSize)
            {
                if (_grad) DestroyImmediate(_grad);
                _grad = new Texture2D(1, gradientSize, TextureFormat.ARGB32, false);

                Color[] colors = new Color[gradientSize];
                for(int i = 0; i < gradientSize; i++)
                {
                    // Row i gets t = i/(gradientSize-1). With size 32, row 0 is bottom and row 31
                    // is top. A size of 1 makes the divisor zero.
                    colors[i] = Color.Lerp(bottom, top, ((float)i / (float)(gradientSize - 1)));
                }

                _grad.SetPixels(colors);
                _grad.Apply();

                _gt = top;
                _gb = bottom;
                _gs = gradientSize;
            }

            return _grad;
        }
    }

    /// <summary>
    /// This material is shared by every instance, and any instance that is disabled destroys it.
    /// The null check in material then builds a new one on the next use.
    /// </summary>
    private static Material m_Material;
    protected static Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material(matString);
                // HideAndDontSave keeps the material and shader out of the hierarchy and out of
                // saved scenes.
                m_Material.hideFlags = HideFlags.HideAndDontSave;
                m_Material.shader.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_Material;
        }
    }

    static string matString = "Shader \"GradientBlend\" {\n\tProperties\n\t{ \n\t\t_MainTex\t(\"\", any)\t= \"\" {} \n\t\t_Gradient\t(\"\", any)\t= \"\" {}\n\t}\n\tSubShader \n\t{\n\t\tPass \n\t\t{\n\t\t\tZTest Always Cull Off ZWrite Off Fog { Mode Off }\n\t\t\tSetTexture [_MainTex] {combine texture}\n\t\t\tSetTexture [_Gradient] {combine texture * previous}\n\t\t}\n\t}\n\tFallback off\n}";

    protected void OnDisable()
    {
        if (m_Material)
        {
            DestroyImmediate(m_Material.shader);
            DestroyImmediate(m_Material);
        }
    }

    protected void Start()
    {
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        if (!material.shader.isSupported)
        {
            enabled = false; 
            return;
        }
    }

    public void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The gradient getter is read on each call, so changes to top, bottom or gradientSize show
        // up on the next frame.
        material.SetTexture("_Gradient", gradient);
        Graphics.Blit(source, destination, material);
    }
}
