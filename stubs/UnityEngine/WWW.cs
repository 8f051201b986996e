// Stand-in for the Unity engine (UnityEngine.dll): WWW's URL decoding (%XX escapes and '+' for a space).
namespace UnityEngine {
	public class WWW {
		public static string UnEscapeURL(string s) { return System.Uri.UnescapeDataString(s.Replace('+', ' ')); }
	}
}
