// Stand-in for the Unity engine (UnityEngine.dll): Time, Input, Debug and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Time is a set of fields that other code writes; realtimeSinceStartup reads one of them
	/// rather than a clock, unlike Unity.
	/// </summary>
	public static class Time {
		internal const float frameTime = 1f / 60f;
		internal static float deltaTimeField, unscaledTime, fixedDeltaTimeField = 1f / 60f;
		internal static bool inFixedStep;
		public static float time;
		public static int frameCount;
		public static float timeScale = 1f;
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTimeField : deltaTimeField; } }
		public static float fixedDeltaTime { get { return fixedDeltaTimeField; } set { fixedDeltaTimeField = value; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
	}

	/// <summary>Input state that the player or a test sets between frames; Down/Up edges last one frame.</summary>
	public static class Input {
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Dictionary<string, int[]> buttons = new Dictionary<string, int[]>();
		static int[] mouseUp = new int[3];
		static int anyDownFrame = -1;
		public static Vector3 mousePosition;

		public static void SetAxis(string name, float value) { axes[name] = value; }
		/// <summary>Presses (true) or releases (false) a virtual button: [held, frame of down, frame of up].</summary>
		public static void SetButton(string name, bool down) {
			int[] s;
			if (!buttons.TryGetValue(name, out s)) buttons[name] = s = new[] { 0, -1, -1 };
			if (down == (s[0] == 1)) return;
			s[0] = down ? 1 : 0;
			s[down ? 1 : 2] = Time.frameCount + 1;
			if (down) anyDownFrame = Time.frameCount + 1;
		}
		/// <summary>Presses or releases a key: a KeyDown or KeyUp event for the next frame's GUI passes.</summary>
		public static void SetKey(KeyCode key, bool down) {
			Event e = new Event(down ? EventType.KeyDown : EventType.KeyUp);
			e.keyCode = key;
			Event.queued.Add(e);
			if (down) anyDownFrame = Time.frameCount + 1;
		}
		public static void SetMouseButton(int button, bool down) {
			Event.queued.Add(new Event(down ? EventType.MouseDown : EventType.MouseUp));
			if (down) anyDownFrame = Time.frameCount + 1;
			else mouseUp[button] = Time.frameCount + 1;
		}
		internal static void Reset() { axes.Clear(); buttons.Clear(); mouseUp = new int[3]; anyDownFrame = -1; }

		/// <summary>
		/// An unknown name gives 0 here, where Unity throws an ArgumentException for an axis that
		/// is not set up. The value is not smoothed either, so GetAxisRaw gives the same as
		/// GetAxis.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		/// <summary>
		/// An unknown button gives false, unlike Unity, which throws.
		/// </summary>
		public static bool GetButtonDown(string name) { int[] s; return buttons.TryGetValue(name, out s) && s[1] == Time.frameCount; }
		public static bool GetButtonUp(string name) { int[] s; return buttons.TryGetValue(name, out s) && s[2] == Time.frameCount; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button] == Time.frameCount; }
		public static bool anyKeyDown { get { return anyDownFrame == Time.frameCount; } }
	}

	public enum LogType { Error, Warning, Log, Exception }

	public static class Debug {
		internal static Application.LogCallback callback;
		static void Write(LogType type, object message) {
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
			if (callback != null) callback(text, "", type);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception e) { Write(LogType.Exception, e); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
