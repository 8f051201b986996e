/*
 * When a racer's or the player's box collider enters the trigger, spawns the doors object in this
 * object's pose and destroys this object.
 */
using UnityEngine;

public class BreakThroughDoors : MonoBehaviour 
{
	public GameObject doors;
	
	void OnTriggerEnter (Collider other) 
	{
		if(other.gameObject.tag == "Racer" || other.gameObject.tag == "Player")
		{
			if(other is BoxCollider)
			{
				Instantiate(doors, transform.position, transform.rotation);
				Destroy(gameObject);
			}	
		}
	}
}
