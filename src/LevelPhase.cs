using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Phase state machine; changing running, completed or failed sets off the hooks and the chained
/// phases.
/// </summary>
public abstract class LevelPhase : MonoBehaviour {
	private bool _completed = false;
	private bool _failed = false;
	private bool _hooked = false; //a setter ran the hooks before Start, so Start does not run them again
	/// <summary>
	/// Setting the public field in the inspector starts the phase in Start and skips the setter.
	/// </summary>
	public bool _running = false;
	public List<LevelPhase> unlocks; //when this phase completes it activates these phases
	public List<LevelPhase> deactivates; //phases that are deactivated when this one completes
	public List<LevelPhase> unlockOnFailure; //these phases are unlocked on failure

	public bool completed {
		get {
			return _completed;
		}
		set {
			// Only a change to true triggers the hooks, so setting the same value twice does
			// nothing.
			if(_completed != value) {
				_completed = value;
				_hooked = true;
				if(_completed) {
					Complete();
				}
			}
		}
	}

	public bool failed {
		get {
			return _failed;
		}
		set {
			if(_failed != value) {
				_failed = value;
				if(_failed) {
					Fail();
				}
			}
		}
	}

	public bool running {
		get { 
			return _running; 
		}
		set {
			if(_running != value) {
				_running = value;
				_hooked = true;
				UpdateRunning();
			}
		}
	}

	void UpdateRunning() {
		if(_running) {
			completed = false;
			failed = false;
			OnActivate();
		} else {
			OnDeactivate();
		}
	}

	void Complete() { //so that we don't have to ugly it all up inside the setter
		// running is turned off first, so OnDeactivate runs before OnCompleted and before any
		// unlocked phase starts.
		running = false;
		OnCompleted();
		foreach(LevelPhase phase in unlocks) {
			phase.running = true;
		}
		foreach(LevelPhase phase in deactivates) {
			phase.running = false;
		}
	}

	void Fail() {
		running = false;
		OnFailure();
		foreach(LevelPhase phase in unlockOnFailure) {
			phase.running = true;
		}
	}

	void Start() {
		// Start repeats the activation for phases that were marked running before play, because
		// their setter never ran.
		if(_running && !_hooked) {
			completed = false;
			failed = false;
			OnActivate();
		}
		if(_completed && !_hooked) {
			Complete();
		}
		Initialize(); //passed back up to subclasses
	}

	public virtual void Initialize() {}
	public virtual void OnActivate() {}
	public virtual void OnDeactivate() {}
	public virtual void OnCompleted() {}
	public virtual void OnFailure() {}
}
