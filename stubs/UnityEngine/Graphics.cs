// Stand-in for the Unity engine (UnityEngine.dll): render textures, Graphics.Blit and SystemInfo. Nothing
// is rendered: a render texture is a size with no pixels, and Blit draws nothing.
namespace UnityEngine {
	public class RenderTexture : Texture {
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture GetTemporary(int width, int height, int depth) { return new RenderTexture(width, height, depth); }
		/// <summary>The garbage collector takes the texture.</summary>
		public static void ReleaseTemporary(RenderTexture t) { }
	}

	public static class Graphics {
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class SystemInfo {
		public static bool supportsImageEffects { get { return true; } }
	}
}
