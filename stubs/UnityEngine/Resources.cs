// Stand-in for the Unity engine (UnityEngine.dll): Resources.Load reads the game's data files from the
// Resources folder beside the program, as text assets.
using System;
using System.IO;

namespace UnityEngine {
	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		/// <summary>Resources/PATH.* as a TextAsset named after the file, or null.</summary>
		public static Object Load(string path) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, name + ".*")) {
				TextAsset asset = new TextAsset();
				asset.name = name;
				asset.text = File.ReadAllText(file);
				return asset;
			}
			return null;
		}
	}
}
