using UnityEngine;

public class IcecreamVanWheels: MonoBehaviour {
	public float wheelRadius = 0.4f;
	
	public Transform[] wheels;
	float wheelCircumference;
	
	public bool flipWheelDir;
	
	VelocityTracker velo;
	Transform trans;
	
	float rotDir = 1;
	
	void Start() {
		trans = transform;
		
		velo = new VelocityTracker(trans);
		
		wheelCircumference = Mathf.PI * wheelRadius * 2;
		
		if (flipWheelDir)
			rotDir *= -1;
	}

	void Update() {		
		float absoluteVelocity = velo.velocity.magnitude;
		Vector3 normVelocity = velo.velocity.normalized;
		
		foreach (var wheel in wheels) {
			// Going forward spins the wheels one way and reversing spins them the other, with a
			// dot product of about +1 or -1.
			float dir = Vector3.Dot(normVelocity, trans.forward);
			// Degrees per frame come from revolutions per second: speed divided by circumference,
			// times 360, times the frame time. At 2 m/s with radius 0.4, that is about 0.8
			// revolutions per second.
			float amount = 360 * (absoluteVelocity / wheelCircumference) * Time.deltaTime * dir * rotDir;
			
			wheel.Rotate(amount, 0, 0);
		}
	}
	
	void OnDrawGizmosSelected() {
		foreach (var wheel in wheels) {
			Gizmos.DrawWireSphere(wheel.position, wheelRadius);
		}
	}
}
