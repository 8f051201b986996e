// Stand-in for the Unity engine (UnityEngine.dll): GUI events. The mouse buttons that the player or a test
// presses queue MouseDown/MouseUp events for the next frame's GUI passes.
using System.Collections.Generic;

namespace UnityEngine {
	public enum EventType { MouseDown, MouseUp, MouseDrag, KeyDown, KeyUp, Repaint, Layout, Used, mouseDown = MouseDown, mouseUp = MouseUp, mouseDrag = MouseDrag }
	public enum KeyCode { Return = 13, Space = 32 }

	public class Event {
		public static Event current;
		internal static List<Event> queued = new List<Event>();
		public EventType type;
		public KeyCode keyCode;
		internal Vector2 screenPosition;
		internal Event(EventType type) { this.type = type; }

		/// <summary>The pointer in the coordinates of the GUI being drawn (through GUI.matrix and scroll views).</summary>
		public Vector2 mousePosition { get { return GUI.ToLocal(screenPosition); } }
		internal void Use() { type = EventType.Used; }
	}
}
