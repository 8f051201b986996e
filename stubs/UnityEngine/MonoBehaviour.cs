// Stand-in for the Unity engine (UnityEngine.dll): MonoBehaviour's life cycle, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>A running coroutine: a stack of iterators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame, waitFixedStep;
		internal float waitUntil;
		internal bool done, stopped;

		internal void Step() {
			while (!stopped && stack.Count > 0) {
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); stopped = true; return; }
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				wait = y;
				waitFrame = Time.frameCount;
				waitFixedStep = PlayerLoop.fixedSteps;
				if (y is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			done = stack.Count == 0;
			// A coroutine that waits on this one goes on at once, in the same frame.
			if (done)
				foreach (Coroutine c in PlayerLoop.coroutines.ToArray())
					if (c.wait == this && !c.done && !c.stopped) c.Step();
		}
		internal bool Ready(bool fixedPhase) {
			if (wait is WaitForFixedUpdate) return fixedPhase && PlayerLoop.fixedSteps > waitFixedStep;
			if (fixedPhase) return false;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			if (Time.frameCount <= waitFrame) return false;
			return !(wait is WaitForSeconds) || Time.time >= waitUntil;
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, live, started;
		internal int guiDepth;
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			ParameterInfo[] ps = m.GetParameters();
			IEnumerator routine = (IEnumerator)m.Invoke(this, ps.Length == 0 ? null : new[] { PlayerLoop.Convert(value, ps[0].ParameterType) });
			return PlayerLoop.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in PlayerLoop.coroutines) if (c.owner == (object)this && c.methodName == methodName) c.stopped = true;
		}
		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this); }

		public void InvokeRepeating(string methodName, float time, float rate) { PlayerLoop.invokes.Add(new PlayerLoop.Invocation(this, methodName, Time.time + time, rate)); }
		public void CancelInvoke() { PlayerLoop.invokes.RemoveAll(i => i.owner == (object)this); }


		internal void TryAwake() {
			if (awoken || destroyed || go.isPrefab || !go.activeInHierarchy) return;
			awoken = true;
			PlayerLoop.Message(this, "Awake");
			Refresh();
		}
		void Refresh() {
			bool want = awoken && !destroyed && enabledField && go.activeInHierarchy;
			if (want == live) return;
			live = want;
			PlayerLoop.Message(this, want ? "OnEnable" : "OnDisable");
		}
		internal void EnabledChanged() { if (awoken) Refresh(); }
		internal void ActiveChanged(bool on) {
			if (on && !awoken) TryAwake();
			else Refresh();
			if (!on) PlayerLoop.StopCoroutines(this);
		}
		internal void OnRemoved() {
			if (live) { live = false; PlayerLoop.Message(this, "OnDisable"); }
			if (awoken) PlayerLoop.Message(this, "OnDestroy");
			PlayerLoop.StopCoroutines(this);
			CancelInvoke();
		}
	}
}
