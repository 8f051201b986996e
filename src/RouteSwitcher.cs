/*
 * Moves the main route's waypoint transforms onto an alternative layout for the player's second
 * lap and back for the third. Start waits for scene loading, snapshots both layouts, subscribes to
 * the tagged player's lap updates and collects all racers. Each switch also swaps which group of
 * scenery children is active. It respawns any racer whose current or previous waypoint belongs to
 * the moved route.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RouteSwitcher : MonoBehaviour {
	public Transform[] originalRoute, alternativeRoute;
	public string checkTag = "Player";
	public GameObject originalObjects, alternativeObjects;
	
	/// <summary>
	/// Holds the racers, one for each object tagged Racer when Start looks them up.
	/// </summary>
	RacePosition[] racers;
	/// <summary>
	/// Snapshots taken once in CacheRoutes. The originals are needed because SwitchRoute overwrites
	/// originalRoute transforms, and lap 3 restores them from here.
	/// </summary>
	Vector3[] originalPositions, alternativePositions;
	Quaternion[] originalRotations, alternativeRotations;
	RacePosition player;
	int lap;
	
	/// <summary>
	/// Waypoint components of originalRoute, used to find racers standing on the route being moved.
	/// </summary>
	List<Waypoint> waypoints;
	
	IEnumerator Start () {
		// Nothing runs until this yield resumes, so the caching and tag lookups see whatever the
		// loader adds.
		yield return AdditiveSceneLoader.WaitForLoading();
		waypoints = new List<Waypoint>();
		CacheRoutes();
		player = GameObject.FindWithTag(checkTag).GetComponent<RacePosition>();
		// Unity's bool conversion skips subscribing when no RacePosition was found.
		if (player) {
			player.SubscribeForLapUpdates(this);
		}
		// The array is sized from one search and filled from a second.
		racers = new RacePosition[GameObject.FindGameObjectsWithTag("Racer").Length];
		int i = 0;
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("Racer"))
		{
			racers[i] = go.GetComponent<RacePosition>();
			i++;
		}
		yield return null;
	}
	
	void CacheRoutes () {
		originalPositions = new Vector3[originalRoute.Length];
		originalRotations = new Quaternion[originalRoute.Length];
		alternativePositions = new Vector3[alternativeRoute.Length];
		alternativeRotations = new Quaternion[alternativeRoute.Length];
		for (int i = 0; i < originalRoute.Length; i++) {
			waypoints.Add(originalRoute[i].GetComponent<Waypoint>());
			originalPositions[i] = originalRoute[i].position;
			originalRotations[i] = originalRoute[i].rotation;
		}
		for (int i = 0; i < alternativeRoute.Length; i++) {
			alternativePositions[i] = alternativeRoute[i].position;
			alternativeRotations[i] = alternativeRoute[i].rotation;
		}
	}
	
	/// <summary>
	/// Only originalRoute transforms move; alternativeRoute is just a source of positions. Both
	/// target arrays are indexed up to originalRoute.Length, so the alternative route needs at
	/// least that many entries.
	/// </summary>
	void SwitchRoute(Vector3[] targetPos, Quaternion[] targetRot) {
		for (int i = 0; i < originalRoute.Length; i++) {
			originalRoute[i].position = targetPos[i];
			originalRoute[i].rotation = targetRot[i];
		}
		foreach (RacePosition racePosition in racers) {
			// Waypoints just moved would leave such a racer off the track, so it is forced to
			// respawn.
			if(waypoints.Contains(racePosition.currentWaypoint) || waypoints.Contains(racePosition.previousWaypoint))
			{
            	racePosition.gameObject.GetComponent<VehicleControls>().ForceRespawn();
			}
        }
	}
	
	/// <summary>
	/// Acts only when the reported lap is 2 (alternative layout) or 3 (original layout); other laps
	/// change nothing.
	/// </summary>
	void OnLapCompleted (RacePosition p) {
		lap = p.currentLap;
		if (lap == 2) {
            SwitchRoute(alternativePositions, alternativeRotations);
       
			// Children are toggled one by one, so the parent objects themselves stay active.
			for(int i = 0; i < originalObjects.transform.childCount; i++)
			{
				originalObjects.transform.GetChild(i).gameObject.SetActiveRecursively(false);
			}
			for(int i = 0; i < alternativeObjects.transform.childCount; i++)
			{
				alternativeObjects.transform.GetChild(i).gameObject.SetActiveRecursively(true);
			}
		}
		if (lap == 3) {
			SwitchRoute(originalPositions, originalRotations);
			for(int i = 0; i < originalObjects.transform.childCount; i++)
			{
				originalObjects.transform.GetChild(i).gameObject.SetActiveRecursively(true);
			}
			for(int i = 0; i < alternativeObjects.transform.childCount; i++)
			{
				alternativeObjects.transform.GetChild(i).gameObject.SetActiveRecursively(false);
			}		
		}
	}
}
