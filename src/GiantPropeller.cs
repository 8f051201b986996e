using UnityEngine;

public class GiantPropeller : MonoBehaviour {
	
	public Transform rotator;
	public float rotationSpeed = 30;
	
	private Transform trans;
	
	void Start () {
		trans = transform;
	}
	
	void Update () {
		// Rotates about this object's right axis, in degrees per second.
		rotator.Rotate(trans.right, rotationSpeed * Time.deltaTime);
	}
}
