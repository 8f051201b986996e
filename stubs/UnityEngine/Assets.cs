// Stand-in for the Unity engine (UnityEngine.dll): assets as plain holders (a texture is a name and a
// size; it keeps no pixels, as nothing is rendered to read back).
namespace UnityEngine {
	public enum TextureFormat { ARGB32 = 5 }
	public enum TextureWrapMode { Clamp }

	public class Texture : Object {
		public int width, height;
		public TextureWrapMode wrapMode;
	}
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void SetPixels(Color[] colors) { }
		/// <summary>Copies from the active render texture, which holds no pixels.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
	}
}
