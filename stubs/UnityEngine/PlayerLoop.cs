// Stand-in for the Unity engine: the frame loop that the Unity player runs (Start, FixedUpdate, Update,
// coroutines, LateUpdate, OnGUI, destruction, level loading), driven by the stand-in player or a test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class PlayerLoop {
		internal static int suspendAwake, buildingPrefab, fixedSteps;
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static float fixedAccumulator;
		/// <summary>Runs after the FixedUpdates of each fixed step (the physics step).</summary>
		public static event Action physicsStep;
		/// <summary>Runs after Update and the coroutines (the animations).</summary>
		public static event Action animationPass;
		/// <summary>Runs after LateUpdate, before the GUI passes (the cameras' render step).</summary>
		public static event Action renderStep;
		/// <summary>Runs after LateUpdate (the GUI passes).</summary>
		public static event Action guiPass;

		internal class Invocation {
			public MonoBehaviour owner; public string method; public float time, rate;
			public Invocation(MonoBehaviour o, string m, float t, float r) { owner = o; method = m; time = t; rate = r; }
		}

		/// <summary>Builds objects as a prefab: kept out of the scene, never awoken, cloned by Instantiate.</summary>
		public static GameObject BuildPrefab(Func<GameObject> build) {
			buildingPrefab++; suspendAwake++;
			try { return build(); }
			finally { buildingPrefab--; suspendAwake--; pendingAwake.RemoveAll(b => b.go.isPrefab); }
		}
		/// <summary>Builds scene objects; Awake and OnEnable run once all are built, as at a level load.</summary>
		public static void Build(Action build) {
			suspendAwake++;
			try { build(); }
			finally { suspendAwake--; }
			FlushAwake();
		}
		internal static void Added(MonoBehaviour b) {
			if (b.go.isPrefab) return;
			behaviours.Add(b);
			if (suspendAwake > 0) pendingAwake.Add(b);
			else b.TryAwake();
		}
		internal static void FlushAwake() {
			while (suspendAwake == 0 && pendingAwake.Count > 0) {
				MonoBehaviour[] list = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (MonoBehaviour b in list) b.TryAwake();
			}
		}

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Frame() {
			Time.frameCount++;
			Time.unscaledTime += Time.frameTime;
			Time.deltaTimeField = Time.frameTime * Time.timeScale;
			Time.time += Time.deltaTimeField;
			RunStarts();
			fixedAccumulator += Time.deltaTimeField;
			while (Time.timeScale > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try {
					Each("FixedUpdate");
					if (physicsStep != null) physicsStep();
					fixedSteps++;
					RunCoroutines(true);
				} finally { Time.inFixedStep = false; }
			}
			Each("Update");
			RunInvokes();
			RunCoroutines(false);
			if (animationPass != null) animationPass();
			Each("LateUpdate");
			if (renderStep != null) renderStep();
			if (guiPass != null) guiPass();
			RunDestroys();
			Application.LoadPending();
		}

		static void RunStarts() {
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live && !b.started) { b.started = true; Message(b, "Start"); }
		}
		static void Each(string message) {
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live && b.started) Message(b, message);
		}
		static void RunInvokes() {
			foreach (Invocation i in invokes.ToArray()) {
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (Time.time < i.time || !invokes.Contains(i)) continue;
				if (i.rate > 0f) i.time += i.rate; else invokes.Remove(i);
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, null);
				if (m != null) Call(i.owner, m, null);
				else Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}
		static void RunCoroutines(bool fixedPhase) {
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && !c.stopped && c.Ready(fixedPhase)) c.Step();
			coroutines.RemoveAll(c => c.done || c.stopped);
		}
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.methodName = name;
			if (owner.destroyed || !owner.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.stopped = true;
				return c;
			}
			if (routine == null) { c.done = true; return c; }
			c.stack.Push(routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner) {
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.stopped = true;
		}

		internal static void ScheduleDestroy(Object obj, float time) {
			destroys.Add(new KeyValuePair<Object, float>(obj, time));
		}
		static void RunDestroys() {
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (Time.time >= d.Value || d.Key.destroyed) {
					destroys.Remove(d);
					d.Key.DestroyNow();
				}
			behaviours.RemoveAll(b => b.destroyed);
		}
		/// <summary>Destroys every object and forgets all state, for a fresh start of the player.</summary>
		public static void Reset() {
			foreach (GameObject g in GameObject.all.ToArray()) if (!g.destroyed && g.transform.parent == null) g.DestroyNow();
			behaviours.Clear(); pendingAwake.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			Application.ClearPending();
			Physics.Reset();
			Time.time = Time.unscaledTime = fixedAccumulator = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Random.seed = 1;
			Input.Reset();
		}
		/// <summary>Destroys every scene object not kept by DontDestroyOnLoad, as a level load does.</summary>
		internal static void ClearScene() {
			foreach (GameObject g in GameObject.all.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.dontDestroyOnLoad) g.DestroyNow();
			behaviours.RemoveAll(b => b.destroyed);
			destroys.RemoveAll(d => d.Key.destroyed);
		}

		// reflection helpers
		static Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		/// <summary>A method of that name with no parameter, or one that takes the value; private and inherited ones count.</summary>
		internal static MethodInfo FindMethod(Type type, string name, object value) {
			string key = type.FullName + "." + name;
			MethodInfo[] found;
			if (!methodCache.TryGetValue(key, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
				methodCache[key] = found = list.ToArray();
			}
			MethodInfo none = null;
			foreach (MethodInfo m in found) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (value != null && CanConvert(value, ps[0].ParameterType)) return m;
				else if (value == null && !ps[0].ParameterType.IsValueType) return m;
			}
			return none;
		}
		static bool CanConvert(object v, Type t) {
			return t.IsInstanceOfType(v) || (v is IConvertible && (t.IsPrimitive || t.IsEnum) && !(v is string));
		}
		internal static object Convert(object v, Type t) {
			if (v == null || t.IsInstanceOfType(v)) return v;
			if (t.IsEnum) return Enum.ToObject(t, v);
			return System.Convert.ChangeType(v, t);
		}
		internal static void Message(MonoBehaviour b, string name) {
			MethodInfo m = FindMethod(b.GetType(), name, null);
			if (m != null) Call(b, m, null);
		}
		internal static void Call(MonoBehaviour b, MethodInfo m, object[] args) {
			object result;
			try { result = m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
			if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
		}
	}
}
