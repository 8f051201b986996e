// Stand-in for the Unity engine (UnityEngine.dll): lights as plain holders; nothing is lit.
namespace UnityEngine {
	public enum LightRenderMode { Auto, ForcePixel, ForceVertex }

	public class Light : Behaviour {
		public LightRenderMode renderMode;
		public int cullingMask = -1;
	}
}
