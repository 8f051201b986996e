// Stand-in for the Unity engine (UnityEngine.dll): lights as plain holders; nothing is lit.
namespace UnityEngine {
	public enum LightRenderMode { ForcePixel }

	public class Light : Behaviour {
		public LightRenderMode renderMode;
		public int cullingMask = -1;
	}
}
