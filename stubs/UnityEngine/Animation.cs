// Stand-in for the Unity engine (UnityEngine.dll): legacy animation. Nothing is animated; each state's
// time runs while it plays, so scripts that wait on normalizedTime go on, and each frame a clip's events
// that its playing state has passed call their function on the animated object.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class AnimationEvent {
		public string functionName;
		public float time;
	}

	public class AnimationClip : Object {
		public float length = 1f;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	[System.Serializable]
	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public float weight;
		float m_Speed = 1f, m_Time, stamp;
		internal float eventsFrom;
		bool m_Enabled;
		void Advance() { if (m_Enabled) m_Time += (Time.time - stamp) * m_Speed; stamp = Time.time; }
		public bool enabled { get { return m_Enabled; } set { Advance(); m_Enabled = value; } }
		public float speed { get { return m_Speed; } set { Advance(); m_Speed = value; } }
		public float time { get { Advance(); return m_Time; } set { Advance(); m_Time = eventsFrom = value; } }
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable {
		List<AnimationState> states = new List<AnimationState>();

		[ModuleInitializer]
		internal static void Install() { PlayerLoop.animationPass += FireEvents; }
		/// <summary>Calls the functions of the events between each playing state's last time and its time now.</summary>
		static void FireEvents() {
			foreach (Animation a in Object.FindObjectsOfType(typeof(Animation)))
				foreach (AnimationState s in a.states.ToArray()) {
					if (!s.enabled || s.clip == null) continue;
					float from = s.eventsFrom, to = s.time;
					s.eventsFrom = to;
					foreach (AnimationEvent e in s.clip.events.ToArray())
						if (e.time >= from && e.time < to) a.gameObject.SendMessage(e.functionName);
				}
		}
		public AnimationClip clip;
		public void AddClip(AnimationClip clip, string name) {
			AnimationState s = new AnimationState();
			s.name = name;
			s.clip = clip;
			states.Add(s);
			if (this.clip == null) this.clip = clip;
		}
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>Plays the state, a playing one from its start and a stopped one from its time (as set, or 0), and stops and rewinds the others.</summary>
		public bool Play(string name) {
			AnimationState s = this[name];
			if (s == null) { Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states) if (o != s) { o.enabled = false; o.weight = 0f; o.time = 0f; }
			if (s.enabled) s.time = 0f;
			s.enabled = true;
			s.weight = 1f;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Blend(string name, float targetWeight) { Blend(name, targetWeight, 0.3f); }
		public void Blend(string name, float targetWeight, float fadeLength) {
			AnimationState s = this[name];
			if (s == null) return;
			if (!s.enabled) { s.time = 0f; s.enabled = true; }
			s.weight = targetWeight;
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
	}
}
