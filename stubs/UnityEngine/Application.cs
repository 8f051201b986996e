// Stand-in for the Unity engine (UnityEngine.dll): Application with the scene registry that the player
// fills, level loading, the hosting page's ExternalCall, and PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor, OSXPlayer, OSXWebPlayer, OSXDashboardPlayer, LinuxPlayer }

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static List<KeyValuePair<int, AsyncOperation>> pending = new List<KeyValuePair<int, AsyncOperation>>();
		public static string loadedLevelName = "";
		public static int loadedLevel = -1;
		public static string absoluteURL = "";
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor { get { return false; } }
		/// <summary>The hosting web page: receives ExternalCall(function, arguments).</summary>
		public static Action<string, object[]> externalCallHandler;

		/// <summary>Adds a scene to the build (index in order of registration) with the method that builds its objects.</summary>
		public static void RegisterScene(string name, Action build) {
			scenes.RemoveAll(s => s.Key == name);
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}
		internal static void ClearPending() { pending.Clear(); }
		static int IndexOf(string name) { return scenes.FindIndex(s => s.Key == name); }

		public static void LoadLevel(string name) { Queue(IndexOf(name), name, false); }
		public static void LoadLevel(int index) { Queue(index, "" + index, false); }
		public static void LoadLevelAdditive(string name) { Queue(IndexOf(name), name, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Queue(IndexOf(name), name, true); }
		static AsyncOperation Queue(int index, string name, bool additive) {
			AsyncOperation op = new AsyncOperation();
			if (index < 0 || index >= scenes.Count) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return op;
			}
			pending.Add(new KeyValuePair<int, AsyncOperation>(additive ? index : -1 - index, op));
			return op;
		}
		/// <summary>Loads the queued levels, as at the end of a frame.</summary>
		public static void LoadPending() {
			while (pending.Count > 0) {
				KeyValuePair<int, AsyncOperation> next = pending[0];
				pending.RemoveAt(0);
				int index = next.Key >= 0 ? next.Key : -1 - next.Key;
				if (next.Key < 0) {
					PlayerLoop.ClearScene();
					loadedLevel = index;
					loadedLevelName = scenes[index].Key;
				}
				PlayerLoop.Build(scenes[index].Value);
				next.Value.isDone = true;
			}
		}
		public static bool isLoadingLevel { get { return pending.Count > 0; } }
		/// <summary>The web player streams the game's data: every level but the first is in after this many seconds.</summary>
		const float streamTime = 1f;
		public static bool CanStreamedLevelBeLoaded(string name) { return GetStreamProgressForLevel(name) >= 1f; }
		public static bool CanStreamedLevelBeLoaded(int index) { return GetStreamProgressForLevel(index) >= 1f; }
		public static float GetStreamProgressForLevel(string name) { return GetStreamProgressForLevel(IndexOf(name)); }
		public static float GetStreamProgressForLevel(int index) { return index <= 0 ? 1f : Mathf.Clamp01(Time.realtimeSinceStartup / streamTime); }

		public static void ExternalCall(string functionName, params object[] args) {
			if (externalCallHandler != null) externalCallHandler(functionName, args);
		}
		public static void RegisterLogCallback(LogCallback handler) { Debug.callback = handler; }
	}

	/// <summary>Kept for the run; when a file is set, read from it and written by Save.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;
		public static void UseFile(string path) {
			file = path;
			values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}
		public static void Save() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values)); }
		public static void DeleteAll() { values.Clear(); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
	}
}
