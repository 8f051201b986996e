/*
 * Forces the vehicle that owns a collider to respawn when it enters or leaves the trigger, as mode
 * chooses, at respawnAt when it is set and by ForceRespawn's default otherwise.
 */
using UnityEngine;

public class RespawnTrigger : MonoBehaviour
{
	public enum RespawnTriggerMode{ respawnOnEnter, respawnOnExit }

	public RespawnTriggerMode mode = RespawnTriggerMode.respawnOnExit;
	public Waypoint respawnAt;

	void OnTriggerEnter(Collider other)
	{
		if (mode == RespawnTriggerMode.respawnOnEnter){
			CheckRespawn(other);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (mode == RespawnTriggerMode.respawnOnExit){
			CheckRespawn(other);
		}
	}

	void CheckRespawn(Collider other)
	{
		var vc = Utils.GetComponentInParents<VehicleControls>(other.transform);
		if (vc != null)
		{
			if (respawnAt != null)
				vc.ForceRespawn(respawnAt);
			else
				vc.ForceRespawn();
		}
	}
}
