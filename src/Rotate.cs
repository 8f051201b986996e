/*
 * Spins the object each frame by axis times speed degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	public float speed = 2;
	public Vector3 axis;
	Transform trans;

	void Start () {
		trans = transform;
	}
	
	void Update () {
		trans.Rotate(axis * speed * Time.deltaTime);
	}
}
