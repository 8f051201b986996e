// Stand-in for the Unity engine (UnityEngine.dll): WWW's URL decoding.
namespace UnityEngine {
	public class WWW {
		/// <summary>Decodes %XX escapes and '+' as a space.</summary>
		public static string UnEscapeURL(string s) { return System.Uri.UnescapeDataString(s.Replace('+', ' ')); }
	}
}
