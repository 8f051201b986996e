using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A group of FlockMembers that keep apart: each physics step, every active member pushes the other
/// active members within its influence range away from itself, the harder the closer, and pulls the
/// nearest member queued behind it (within range, behind along its desired velocity) into its line.
/// The members steer toward their desired velocity themselves.
/// </summary>
public class Flock {
	private List<FlockMember> members = new List<FlockMember>();
	
	public void AddMember(FlockMember member) {
		members.Add(member);
	}
	
	public void DoUpdate() {
		foreach (FlockMember a in members) {
			if (!a.isActive)
				continue;
			Vector3 heading = a.desiredVelocity.normalized;
			FlockMember queued = null;
			float queuedDistance = Mathf.Infinity;
			foreach (FlockMember b in members) {
				if (b == a || !b.isActive)
					continue;
				Vector3 offset = b.position - a.position;
				float distance = offset.magnitude;
				if (distance >= a.influenceRange || distance == 0)
					continue;
				b.ApplyRepulseForce(offset / distance * (a.influenceRange - distance));
				if (Vector3.Dot(offset, heading) < 0 && distance < queuedDistance) {
					queued = b;
					queuedDistance = distance;
				}
			}
			if (queued != null) {
				// The queued member's sideways offset from the line through this member along its heading.
				Vector3 offset = queued.position - a.position;
				queued.ApplyQueueForce(heading * Vector3.Dot(offset, heading) - offset);
			}
		}
	}
}
