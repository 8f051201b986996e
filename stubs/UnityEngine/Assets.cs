// Stand-in for the Unity engine (UnityEngine.dll): assets as plain holders (a texture is a name and a
// size, with no pixels).
namespace UnityEngine {
	public class Texture : Object {
		public int width, height;
	}
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}
