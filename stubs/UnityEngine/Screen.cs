// Stand-in for the Unity engine (UnityEngine.dll): the screen's size, the display's resolutions and
// SetResolution, plain.
namespace UnityEngine {
	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		public static int width = 950, height = 500;
		public static bool fullScreen;
		/// <summary>The display's modes, smallest first; the last is the display's own.</summary>
		public static Resolution[] resolutions = { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };

		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}
}
