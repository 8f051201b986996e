/*
 * Relays this object's physics callbacks to other GameObjects by SendMessage, using the same
 * message name and argument, so scripts that have no collider of their own can react. Each event
 * kind has its own list of recipients, and each list is empty by default.
 */
using UnityEngine;

public class CollisionForwarder : MonoBehaviour {
	
	public GameObject[] collisionEnter = new GameObject[0];
	public GameObject[] collisionExit = new GameObject[0];
	
	public GameObject[] triggerEnter = new GameObject[0];
	public GameObject[] triggerExit = new GameObject[0];
	
	void OnCollisionEnter(Collision c) {
		// RequireReceiver makes Unity log an error when a listed object has no matching handler.
		foreach (var o in collisionEnter) o.SendMessage("OnCollisionEnter", c, SendMessageOptions.RequireReceiver);
	}
	
	void OnCollisionExit(Collision c) {
		foreach (var o in collisionExit) o.SendMessage("OnCollisionExit", c, SendMessageOptions.RequireReceiver);
	}
	
	void OnTriggerEnter(Collider c) {
		foreach (var o in triggerEnter) o.SendMessage("OnTriggerEnter", c, SendMessageOptions.RequireReceiver);
	}
	
	void OnTriggerExit(Collider c) {
		foreach (var o in triggerExit) o.SendMessage("OnTriggerExit", c, SendMessageOptions.RequireReceiver);
	}
}
