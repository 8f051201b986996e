/*
 * Awake sets up one hidden rendering rig: an orthographic camera, a GUILayer, a foreground
 * GUIText, dropShadowCount child GUITexts and a GradientMultiplier. It then disables the camera so
 * it renders only on request. Every GetText overload fills in defaults from the public fields and
 * ends in the full overload. That overload builds a cache key and calls CreateText only when the
 * key is new. CreateText loads the text into every layer and sizes a temporary render texture from
 * their combined screen rect. It renders, applies the gradient if one is set, and copies the
 * pixels into a new Texture2D.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Renders text with drop shadows into a new Texture2D using a private orthographic camera, and
/// caches the result per string and settings.
/// </summary>
public class TextGenerator : MonoBehaviour 
{
    private GUIText foreground;
    private GUIText[] dropshadows;

    private Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

    public LayerMask textRenderLayer;
    public Font font;
    public int fontSize = 22;
    public int dropShadowCount = 8;
    public Color foregroundColor = Color.white;
    public Color dropshadowColor = Color.black;
    public Vector2[] offsets;

    private Camera cam;
    private GradientMultiplier gradient;

    void Awake() 
    {
        transform.parent = null;
        transform.position = Vector3.up * 1f;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        gameObject.layer = Physical.ToLayerNumber(textRenderLayer);

        cam = gameObject.AddComponent<Camera>();
        cam.isOrthoGraphic = true;
        cam.clearFlags = CameraClearFlags.SolidColor;
        cam.backgroundColor = Color.clear;
        // The camera sees only textRenderLayer, so other scene objects do not appear in the
        // captured texture.
        cam.cullingMask = (int)textRenderLayer;

		gameObject.AddComponent<GUILayer> ();

        foreground = gameObject.AddComponent<GUIText>();

        dropshadows = new GUIText[dropShadowCount];

        for (int i = 0; i < dropShadowCount; i++)
        {
            GameObject go = new GameObject("dropshadow " + i);

            go.layer = Physical.ToLayerNumber(textRenderLayer);

            go.transform.parent = transform;
            go.transform.position = (Vector3.up * 1f) + (Vector3.forward * -0.1f);
            dropshadows[i] = go.AddComponent<GUIText>();
        }

        gradient = gameObject.AddComponent<GradientMultiplier>();

        // The disabled camera draws nothing by itself; CreateText renders it by hand.
        cam.enabled = false;
    }

    public void SetFont(Font newFont)
    {
        this.font = newFont;
    }

    public Texture2D GetText(string text)
    {
        return GetText(text, font, fontSize, foregroundColor, dropshadowColor, offsets);
    }

    public Texture2D GetText(string text, int fontSize)
    {
        return GetText(text, font, fontSize, foregroundColor, dropshadowColor, offsets);
    }

    public Texture2D GetText(string text, int fontSize, params Vector2[] offsets)
    {
        return GetText(text, font, fontSize, foregroundColor, dropshadowColor, offsets);
    }

    public Texture2D GetText(string text, int fontSize, Color foreground, params Vector2[] offsets)
    {
        return GetText(text, font, fontSize, foreground, dropshadowColor, offsets);
    }

    public Texture2D GetText(string text, Font font, int fontSize, Color foregroundColor, Color dropshadowColor, params Vector2[] offsets)
    {
        // Both gradient colours are white, which CreateText treats as no gradient and skips.
        return GetText(text, font, fontSize, foregroundColor, dropshadowColor, new Color(1f,1f,1f), new Color(1f,1f,1f), offsets);
    }

    public Texture2D GetText(string text, Font font, int fontSize, Color foregroundColor, Color backgroundColor, Color gradientBottom, Color gradientTop, params Vector2[] offsets)
    {
        // The cache is keyed by the text with the font, size, colours and offsets it is drawn with.
        string key = text + "|" + font + "|" + fontSize + foregroundColor + backgroundColor + gradientBottom + gradientTop;
        // The offsets are added in order, so the same offsets in a different order make a separate
        // cache entry. Entries are never removed, so each distinct combination keeps its own
        // texture.
        foreach (Vector2 offset in offsets) key += offset;
        if (textures.ContainsKey(key) == false)
        {
            textures.Add(key, CreateText(text, font, fontSize, foregroundColor, backgroundColor, gradientBottom, gradientTop, offsets));
        }
        return textures[key];
    }

    private Texture2D CreateText(string text, Font font, int fontSize, Color foregroundColor, Color backgroundColor, Color gradientBottom, Color gradientTop, params Vector2[] offsets)
    {
        foreground.font = font;
        // The shadows get their colour and offset in the loop below.
        foreground.material.color = foregroundColor;
        foreground.fontSize = fontSize; 
        foreground.text = text;

        for (int i = 0; i < dropshadows.Length; i++)
        {
            GUIText dropshadow = dropshadows[i];
            dropshadow.fontSize = fontSize;
            dropshadow.text = text;
            dropshadow.font = font;

            // A shadow past the end of offsets is drawn in Color.clear, so it is still laid out
            // but adds nothing visible.
            if (i < offsets.Length)
            {
                dropshadow.pixelOffset = offsets[i];
                dropshadow.material.color = backgroundColor;
            }
            else
            {
                dropshadow.material.color = Color.clear;
            }
        }

        Rect rect = foreground.GetScreenRect(cam);

        // Only the shadows that have an offset widen the rect passed to Math.Merge, which sets the
        // render texture size.
        for (int i = 0; i < offsets.Length; i++)
        {
            rect = Math.Merge(rect, dropshadows[i].GetScreenRect(cam));
        }

        // The size is truncated to whole pixels, and 16 is the depth-buffer bit count.
        cam.targetTexture = RenderTexture.GetTemporary((int)rect.width, (int)rect.height, 16);
        // camera is the component shortcut for this GameObject's Camera, the same object as cam.
        camera.Render();

        if(gradientBottom != Color.white || gradientTop != Color.white)
        {
            gradient.top = gradientTop;
            gradient.bottom = gradientBottom;
            // The gradient is blitted with the same render texture as source and destination,
            // before the pixels are read.
            gradient.OnRenderImage(camera.targetTexture, camera.targetTexture);
        }

        // ReadPixels copies from whichever render texture is active, so this must be set first.
        RenderTexture.active = cam.targetTexture;

        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
        tex.wrapMode = TextureWrapMode.Clamp;

        if (Application.platform == RuntimePlatform.OSXDashboardPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            // The render texture height is (int)rect.height, so this y is zero or a small negative
            // fraction. The read also gets one extra pixel column.
            rect.y = RenderTexture.active.height - rect.height;
            rect.width++;
        }
        else
        {
            // On other platforms the whole render texture is read from its origin.
            rect = new Rect(0, 0, RenderTexture.active.width, RenderTexture.active.height);
        }

        tex.ReadPixels(rect, 0, 0, false);
        tex.Apply(false);

        RenderTexture.active = null;
        // The temporary texture goes back to the pool once its pixels are copied into tex.
        RenderTexture.ReleaseTemporary(cam.targetTexture);

        return tex;
    }
}
