// Stand-in for the Unity engine (UnityEngine.dll): the immediate-mode GUI. Controls draw only in the
// Repaint pass, into the draw record; Button, RepeatButton and Toggle answer the mouse events of the
// other passes from the rect under the pointer, through GUI.matrix, GUI.enabled and scroll views.
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		public static Color color = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		// Scroll views: local coordinates + offset = coordinates before the matrix; clip is the visible area there.
		internal static Vector2 offset;
		internal static Rect clip;
		static Stack<KeyValuePair<Vector2, Rect>> views = new Stack<KeyValuePair<Vector2, Rect>>();
		// Controls are told apart by their owner and their number within its OnGUI call.
		static MonoBehaviour owner, hotOwner;
		static int controls, hotControl;

		internal static void Begin(MonoBehaviour b) {
			color = Color.white; enabled = true; depth = b.guiDepth; matrix = Matrix4x4.identity;
			offset = Vector2.zero; clip = new Rect(-1e9f, -1e9f, 2e9f, 2e9f); views.Clear();
			owner = b; controls = 0;
		}
		internal static Vector2 ToLocal(Vector2 screen) { return (Vector2)matrix.inverse.MultiplyPoint3x4(screen) - offset; }

		public static void Label(Rect r, string text, GUIStyle style) { Label(r, new GUIContent(text), style); }
		public static void Label(Rect r, Texture image, GUIStyle style) { Label(r, new GUIContent(image), style); }
		public static void Label(Rect r, GUIContent content, GUIStyle style) { Draw("label", r, content, style); }
		public static void DrawTexture(Rect r, Texture image) { Record("texture", r, null, image); }
		/// <summary>
		/// This stub ignores texCoords and alphaBlend and records the whole texture, where Unity
		/// draws only the part of the texture that texCoords picks.
		/// </summary>
		public static void DrawTextureWithTexCoords(Rect r, Texture image, Rect texCoords, bool alphaBlend) { Record("texture", r, null, image); }

		public static bool Button(Rect r, GUIContent content, GUIStyle style) { return Press("button", r, content, style, false); }
		public static bool RepeatButton(Rect r, GUIContent content, GUIStyle style) { return Press("button", r, content, style, true); }
		public static bool Toggle(Rect r, bool value, GUIContent content, GUIStyle style) { return Press("toggle", r, content, style, false) ? !value : value; }

		/// <summary>
		/// Both do nothing in this stub, unlike Unity, where FocusControl moves keyboard focus to
		/// the named control and SetNextControlName names the next control.
		/// </summary>
		public static void FocusControl(string name) { }
		public static void SetNextControlName(string name) { }

		/// <summary>
		/// The returned scroll position is always the one passed in, and no scrollbars are
		/// recorded, unlike Unity, whose scroll view returns the position the user has scrolled to.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view, GUIStyle horizontal, GUIStyle vertical) {
			views.Push(new KeyValuePair<Vector2, Rect>(offset, clip));
			clip = Rect.MinMaxRect(Mathf.Max(clip.xMin, position.xMin + offset.x), Mathf.Max(clip.yMin, position.yMin + offset.y),
				Mathf.Min(clip.xMax, position.xMax + offset.x), Mathf.Min(clip.yMax, position.yMax + offset.y));
			offset += new Vector2(position.x - view.x - scroll.x, position.y - view.y - scroll.y);
			return scroll;
		}
		public static void EndScrollView() {
			KeyValuePair<Vector2, Rect> outer = views.Pop();
			offset = outer.Key; clip = outer.Value;
		}

		/// <summary>Pressed on the MouseUp that ends a press begun on it (a repeat button: on the press and while held).</summary>
		static bool Press(string kind, Rect r, GUIContent content, GUIStyle style, bool repeat) {
			int id = ++controls;
			Draw(kind, r, content, style);
			Event e = Event.current;
			Vector2 p = e.mousePosition;
			bool under = r.Contains(p) && clip.Contains(p + offset), hot = hotOwner == (object)owner && hotControl == id;
			if (!enabled) return false;
			if (e.type == EventType.MouseDown && under) {
				hotOwner = owner; hotControl = id;
				e.Use();
				return repeat;
			}
			if (e.type == EventType.MouseUp && hot) {
				hotOwner = null;
				e.Use();
				return under && !repeat;
			}
			return repeat && hot && under && e.type == EventType.Repaint;
		}

		static void Draw(string kind, Rect r, GUIContent content, GUIStyle style) {
			Record("texture", r, null, style.normal.background);
			Record("texture", r, null, content.image);
			if (kind != "label" || !string.IsNullOrEmpty(content.text)) Record(kind, r, content.text, null);
		}
		static void Record(string kind, Rect r, string text, Texture image) {
			if (Event.current.type != EventType.Repaint || color.a <= 0f || (kind == "texture" && image == null)) return;
			Rect v = Rect.MinMaxRect(Mathf.Max(clip.xMin, r.xMin + offset.x), Mathf.Max(clip.yMin, r.yMin + offset.y),
				Mathf.Min(clip.xMax, r.xMax + offset.x), Mathf.Min(clip.yMax, r.yMax + offset.y));
			if (v.width <= 0f || v.height <= 0f) return;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector2(v.xMin, v.yMin)), b = matrix.MultiplyPoint3x4(new Vector2(v.xMax, v.yMin));
			Vector3 c = matrix.MultiplyPoint3x4(new Vector2(v.xMin, v.yMax)), d = matrix.MultiplyPoint3x4(new Vector2(v.xMax, v.yMax));
			Rect box = Rect.MinMaxRect(Mathf.Min(a.x, b.x, c.x, d.x), Mathf.Min(a.y, b.y, c.y, d.y), Mathf.Max(a.x, b.x, c.x, d.x), Mathf.Max(a.y, b.y, c.y, d.y));
			GUIPasses.recording.Add(new GUIDrawing(kind, text, image, box, color.a, enabled));
		}
	}

	public static class GUIUtility {
		public static void RotateAroundPivot(float angle, Vector2 pivot) { About(pivot, Quaternion.Euler(0f, 0f, angle), Vector3.one); }
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { About(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)); }
		static void About(Vector2 pivot, Quaternion rotation, Vector3 scale) {
			Vector3 p = pivot + GUI.offset;
			GUI.matrix = GUI.matrix * Matrix4x4.TRS(p, rotation, scale) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one);
		}
	}
}
