/*
 * Node in a linked track graph where each waypoint has a next link and an optional alternative
 * branch. Renumber, Reverse, Orient and ObtainAllNodes walk both links depth-first, carrying a
 * list of visited nodes so closed loops stop at the first repeat. Direction toward next is cached
 * on first use, and the trigger reports racers passing through.
 */
using UnityEngine;
using System.Collections;

public class Waypoint : MonoBehaviour {
	//make sure to label as waypoint!
	public int number;
	public float size = 14;
	public Waypoint next;
	public Waypoint alternative;
	public float dropSpeed = 1;
	public float tightness = 1;
	public bool rubberBanding = true;
	public bool isRespawn = true;
	public bool taggedForCircle;
	public Texture curvePointer;
	public Road road;
	private Transform _loc;
	private Vector3 _dir = Vector3.zero;

	public Transform location {
		get {
			if(_loc == null) {
				_loc = transform;
			}
			return _loc;
		}
	}

	/// <summary>
	/// Cached after the first nonzero result; a node sitting on top of its next borrows next's
	/// direction, and with no next Vector3.forward is returned without caching.
	/// </summary>
	public Vector3 direction {
		get {
			if(_dir == Vector3.zero) { //make sure it is calculated
				if(next != null) {
					_dir = (next.location.position - location.position).normalized;
					if(_dir == Vector3.zero) {
						_dir = next.direction; //assumes the next direction is calculated properly
					}
				} else {
					return Vector3.forward;
				}
			}
			return _dir;
		}
	}

	void Awake() {
		gameObject.layer = LayerMask.NameToLayer("Waypoint");
	}

	/// <summary>
	/// Depth-first numbering: a branch gets num+1 like next, and a node reached by both paths keeps
	/// the number from the next chain, which is walked first.
	/// </summary>
	void Renumber(int num, System.Collections.ArrayList stop) {
		if(stop.Contains(this)) {
			return;
		}
		stop.Add(this);
		number = num;
		name = "Waypoint " + number;
		if(next) {
			next.Renumber(num+1, stop);
		}
		if(alternative) {
			alternative.Renumber(num+1, stop);
		}
	}

	public void Renumber() {
		Renumber(0, new System.Collections.ArrayList());
	}

	/// <summary>
	/// Recurses first, then points next back at the caller. For the loop A to B to C to A,
	/// A.Reverse() ends with A.next = C, C.next = B and B.next = A; already visited nodes skip
	/// recursion but still flip their link.
	/// </summary>
	void Reverse(Waypoint prev, System.Collections.ArrayList stop) {
		bool isSame = stop.Contains(this);
		if(!isSame) {
			stop.Add(this);
			if(next) {
				next.Reverse(this, stop);
			}
			if(alternative) {
				alternative.ReverseAlt(this, stop);
			}
		}
		//am I first, second, or third
		next = prev;
	}

	/// <summary>
	/// Same walk, but the incoming link came through the caller's alternative, so the reversed link
	/// is stored in this node's alternative.
	/// </summary>
	void ReverseAlt(Waypoint prev, System.Collections.ArrayList stop) {
		bool isSame = stop.Contains(this);
		if(!isSame) {
			stop.Add(this);
			if(next) {
				next.Reverse(this, stop);
			}
			if(alternative) {
				alternative.ReverseAlt(this, stop);
			}
		}
		//am I first, second, or third
		alternative = prev;
	}

	public void Reverse() {
		System.Collections.ArrayList stopper = new System.Collections.ArrayList();
		if(next != null) {
			next.Reverse(this, stopper);
		}
		if(alternative != null) {
			alternative.ReverseAlt(this, stopper);
		}
	}

	void Orient(System.Collections.ArrayList stop) {
		bool isSame = stop.Contains(this);
		if(isSame) {
			return;
		}
		stop.Add(this);
		//get the direction vector, if zero, start iterating
		Vector3 dir = direction;
		// Flattened so waypoints only yaw and stay level.
		dir.y = 0;
		transform.rotation = Quaternion.LookRotation(dir);
		if(next) {
			next.Orient(stop);
		}
		if(alternative) {
			alternative.Orient(stop);
		}
	}

	public void Orient() {
		Orient(new System.Collections.ArrayList());
	}

	void Obtain(System.Collections.ArrayList ar) { //recursive helper method
		bool isSame = ar.Contains(this);
		if(isSame) {
			return;
		}
		ar.Add(this);
		if(next) {
			next.Obtain(ar);
		}
		if(alternative) {
			alternative.Obtain(ar);
		}
	}

	public Waypoint[] ObtainAllNodes() {
		System.Collections.ArrayList ar = new System.Collections.ArrayList();
		Obtain(ar);
		return (Waypoint[])ar.ToArray(typeof(Waypoint));
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Racer" || other.gameObject.tag == "Player") {
			//check for player-controled vehicles entering!
			VehicleControls vc = Utils.GetComponentInParents<VehicleControls>(other.transform);
			// Racers always report; player vehicles only when their controls allow waypoint
			// triggering.
			if(vc.canTriggerWaypoints || other.gameObject.tag == "Racer") { //if is a racer (not Player) then we don't really care how it moved
				other.gameObject.SendMessage("OnEnteredWaypoint", this); //more than one checkpoint can pass by the same player
			}
		}
	}
	
	void OnDrawGizmosSelected() {
		if(next != null) {
			Gizmos.color = Color.green;
			Gizmos.DrawLine(location.position, next.location.position);
		}
		if(alternative != null) {
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(location.position, alternative.location.position);
		}
	}
}
