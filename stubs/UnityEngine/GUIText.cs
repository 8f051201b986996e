// Stand-in for the Unity engine (UnityEngine.dll): fonts and GUIText as plain holders. A font has no
// glyphs: a GUIText's screen rect is worked out with a fixed advance of half the font size a character.
namespace UnityEngine {
	public class Font : Object { }

	public class GUIText : Behaviour {
		public string text = "";
		public Font font;
		public int fontSize;
		public Vector2 pixelOffset;
		Material m_Material;
		public Material material { get { if (m_Material == null) m_Material = new Material((Shader)null); return m_Material; } }

		/// <summary>The text's box in the camera's pixels (origin bottom left), hanging from the object's viewport
		/// position plus the pixel offset; a font size of 0 is 16 pixels.</summary>
		public Rect GetScreenRect(Camera cam) {
			float size = fontSize > 0 ? fontSize : 16f, longest = 0f;
			string[] lines = text.Split('\n');
			foreach (string line in lines) longest = Mathf.Max(longest, line.Length * size * 0.5f);
			Vector3 p = transform.position;
			float height = lines.Length * size;
			return new Rect(p.x * cam.pixelWidth + pixelOffset.x, p.y * cam.pixelHeight + pixelOffset.y - height, longest, height);
		}
	}
}
