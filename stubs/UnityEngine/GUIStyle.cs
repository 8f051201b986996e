// Stand-in for the Unity engine (UnityEngine.dll): GUI styles and contents, as plain holders.
using System;

namespace UnityEngine {
	[Serializable]
	public class GUIStyleState {
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState();
		public int fontSize;
		public Vector2 contentOffset;
		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	[Serializable]
	public class GUIContent {
		public string text = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		/// <summary>
		/// This gives a new GUIContent on each read in this stub; Unity keeps one shared instance.
		/// </summary>
		public static GUIContent none { get { return new GUIContent(); } }
	}
}
