using UnityEngine;

/// <summary>
/// The velocity of a transform from its movement; it samples itself when read, at most once a frame.
/// </summary>
public class VelocityTracker {
	public Transform target;
	Vector3 lastPosition;
	float lastTime;
	int lastFrame;
	Vector3 _velocity;

	public VelocityTracker(Transform target) {
		this.target = target;
		lastPosition = target.position;
		lastTime = Time.time;
		lastFrame = Time.frameCount;
	}

	public Vector3 velocity {
		get {
			if (Time.frameCount != lastFrame && target != null) {
				float dt = Time.time - lastTime;
				if (dt > 0f)
					_velocity = (target.position - lastPosition) / dt;
				lastPosition = target.position;
				lastTime = Time.time;
				lastFrame = Time.frameCount;
			}
			return _velocity;
		}
	}
}
