using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Catches what a fast projectile passes through between physics steps: each step it casts a ray along
/// its path since the step before and sends "OnRaycasterHit" with the first collider hit that is neither
/// ignored nor a trigger.
/// </summary>
public class BulletRaycaster : MonoBehaviour {
	private List<Collider> ignored = new List<Collider>();
	private Vector3 lastPosition;
	
	public void Ignore(Collider[] colliders) {
		ignored.AddRange(colliders);
	}
	
	void Start() {
		lastPosition = transform.position;
	}
	
	void FixedUpdate() {
		Vector3 position = transform.position;
		Vector3 path = position - lastPosition;
		Vector3 origin = lastPosition;
		float distance = path.magnitude;
		lastPosition = position;
		RaycastHit hit;
		// An ignored collider or a trigger (which the body passes through) hides what lies behind it, so the
		// cast goes on from just past it.
		while (distance > 0 && Physics.Raycast(origin, path, out hit, distance, -1)) {
			if (!ignored.Contains(hit.collider) && !hit.collider.isTrigger) {
				SendMessage("OnRaycasterHit", hit.collider);
				return;
			}
			origin = hit.point + path.normalized * 0.001f;
			distance -= hit.distance + 0.001f;
		}
	}
}
