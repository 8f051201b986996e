using UnityEngine;

/// <summary>
/// Counts from its creation for a duration; true while running. Real-time timers ignore Time.timeScale.
/// </summary>
public class Timer {
	float start;
	bool realTime;
	public float duration;

	public Timer(float seconds) : this(seconds, false) {}

	public Timer(float seconds, bool realTime) {
		this.realTime = realTime;
		duration = seconds;
		start = now;
	}

	float now {
		get { return realTime ? Time.realtimeSinceStartup : Time.time; }
	}

	/// <summary>
	/// Seconds since the start; keeps counting past the duration.
	/// </summary>
	public float time {
		get { return now - start; }
	}

	public float remaining {
		get { return Mathf.Max(0f, duration - time); }
	}

	public float progress {
		get { return duration > 0f ? Mathf.Clamp01(time / duration) : 1f; }
	}

	public bool expired {
		get { return time >= duration; }
	}

	public static implicit operator bool(Timer t) {
		return t != null && !t.expired;
	}
}
