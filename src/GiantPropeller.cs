using UnityEngine;

public class GiantPropeller : MonoBehaviour {
	
	public Transform rotator;
	public float rotationSpeed = 30;
	
	private Transform trans;
	
	void Start () {
		trans = transform;
	}
	
	void Update () {
		// Rotates about this object's right axis, in degrees per second. Rotate takes the axis in
		// the rotator's own space, so the world axis is turned into it.
		rotator.Rotate(rotator.InverseTransformDirection(trans.right), rotationSpeed * Time.deltaTime);
	}
}
