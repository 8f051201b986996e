// Stand-in for the Unity engine (UnityEngine.dll): the OnGUI passes of each frame, run after LateUpdate
// (Layout, the queued mouse and key events, then Repaint; each calls OnGUI of every live behaviour in the
// order of the GUI.depth it last set), and the record of what the last Repaint drew.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public sealed class GUIDrawing {
		public readonly string kind, text;
		public readonly Texture texture;
		public readonly Rect rect;
		public readonly float alpha;
		public readonly bool enabled;
		internal GUIDrawing(string kind, string text, Texture texture, Rect rect, float alpha, bool enabled) {
			this.kind = kind; this.text = text; this.texture = texture; this.rect = rect; this.alpha = alpha; this.enabled = enabled;
		}
		public override string ToString() {
			string what = texture != null ? texture.name + " " + texture.width + "x" + texture.height : "\"" + text + "\"";
			return string.Format("{0} {1} at ({2:F0}, {3:F0}, {4:F0}, {5:F0}){6}{7}", kind, what, rect.x, rect.y, rect.width, rect.height,
				alpha < 1f ? string.Format(" alpha {0:F2}", alpha) : "", enabled ? "" : " disabled");
		}
	}

	public static class GUIPasses {
		/// <summary>What the last Repaint pass drew, back to front.</summary>
		public static List<GUIDrawing> lastRepaint = new List<GUIDrawing>();
		internal static List<GUIDrawing> recording = new List<GUIDrawing>();

		[ModuleInitializer]
		internal static void Install() { PlayerLoop.guiPass += Run; }

		static void Run() {
			List<Event> events = new List<Event> { new Event(EventType.Layout) };
			events.AddRange(Event.queued);
			Event.queued.Clear();
			events.Add(new Event(EventType.Repaint));
			Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			recording = new List<GUIDrawing>();
			foreach (Event e in events) {
				e.screenPosition = mouse;
				Event.current = e;
				List<MonoBehaviour> order = PlayerLoop.behaviours.Where(b => b.live && b.started && PlayerLoop.FindMethod(b.GetType(), "OnGUI", null) != null)
					.OrderByDescending(b => b.guiDepth).ToList();
				if (e.type != EventType.Layout && e.type != EventType.Repaint) order.Reverse();
				foreach (MonoBehaviour b in order) {
					if (!b.live || (e.type == EventType.Layout && !b.useGUILayout)) continue;
					GUI.Begin(b);
					PlayerLoop.Message(b, "OnGUI");
					b.guiDepth = GUI.depth;
				}
			}
			lastRepaint = recording;
		}
	}
}
