using UnityEngine;

/// <summary>
/// The plainest FlockMember: it wants to move at desired velocity, steers toward it, is pushed by the
/// forces its flock applies, and moves its object by the result each physics step.
/// </summary>
public class Boid : MonoBehaviour, FlockMember {
	public Vector3 desired = Vector3.forward;
	public float range = 5;
	/// <summary>
	/// How fast the velocity turns toward the desired one: the share of the difference made up in a second.
	/// </summary>
	public float steering = 1;
	
	private Vector3 velocity, force;
	
	public Vector3 desiredVelocity { get { return desired; } }
	public Vector3 position { get { return transform.position; } }
	public float influenceRange { get { return range; } }
	public bool isActive { get { return enabled && gameObject.activeInHierarchy; } }
	
	public void ApplyQueueForce(Vector3 f) {
		force += f;
	}
	
	public void ApplyRepulseForce(Vector3 f) {
		force += f;
	}
	
	void FixedUpdate() {
		velocity += ((desired - velocity) * steering + force) * Time.deltaTime;
		force = Vector3.zero;
		transform.position += velocity * Time.deltaTime;
	}
}
