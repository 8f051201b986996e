/*
 * Respawns a racer that stays inside the trigger for respawnTime seconds. Each entry starts one
 * CheckForRespawn coroutine, and the insiders list keeps duplicates out; leaving removes the
 * racer, which ends its coroutine at the next check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimeRespawnTrigger : MonoBehaviour
{
	public Waypoint respawnWaypoint;
	public float respawnTime = 10f;

	LinkedList<RacePosition> insiders = new LinkedList<RacePosition>();

	void OnTriggerEnter(Collider other){
		var r = other.GetComponent<RacePosition>();

		if (r == null)
			return;

		if (!insiders.Contains(r)){
			insiders.AddLast(r);

			StartCoroutine(CheckForRespawn(r));
		}
	}

	void OnTriggerExit(Collider other){
		var r = other.GetComponent<RacePosition>();

		if (r == null)
			return;

		insiders.Remove(r);
	}

	IEnumerator CheckForRespawn(RacePosition racePos){
		var t = new Timer(respawnTime);

		while (insiders.Contains(racePos)){
			if (!t){
				Respawn(racePos);
				insiders.Remove(racePos);
				yield break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Uses respawnWaypoint when it is set, otherwise the default respawn.
	/// </summary>
	void Respawn(RacePosition racePos){
		var vc = Utils.GetComponentInParents<VehicleControls>(racePos.transform);
		if (vc != null)
		{
			if (respawnWaypoint != null)
				vc.ForceRespawn(respawnWaypoint);
			else
				vc.ForceRespawn();
		}
	}
}
