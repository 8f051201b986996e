// Stand-in for the Unity engine (UnityEngine.dll): the screen, a fixed size until SetResolution changes it.
namespace UnityEngine {
	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		public static int width { get; private set; } = 950;
		public static int height { get; private set; } = 500;
		public static bool fullScreen, lockCursor;
		public static Resolution[] resolutions {
			get {
				Resolution small = new Resolution(), native = new Resolution();
				small.width = 1024; small.height = 768; native.width = 1920; native.height = 1080;
				return new[] { small, native };
			}
		}
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}
}
