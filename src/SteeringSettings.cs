using UnityEngine;

[System.Serializable]
public class SteeringSettings {

	public bool rearWheelSteering = false;
	public bool frontWheelSteering = true;

    // Higher Value makes steering harder at high speed by reducing steering angle.
	public float steeringDamp = 20;

	public float minSteeringAngle = 15; // Maximum wheel angle at low speed
	public float maxSteeringAngle = 45; // Maximum wheel angle at high speed.
	/// <summary>
	/// Speed at which maxSteeringAngle is reached, in metres per second.
	/// </summary>
	public float highSpeed = 35; // "High speed" in meters per seconds, used for steering speed.
	public SteeringSettings() { }

	public SteeringSettings(bool frontWheelSteering, bool rearWheelSteering, float steeringDamp, float minSteeringAngle, float maxSteeringAngle, float highSpeed) {
		this.frontWheelSteering = frontWheelSteering;
		this.rearWheelSteering = rearWheelSteering;
		this.steeringDamp = steeringDamp;
		this.minSteeringAngle = minSteeringAngle;
		this.maxSteeringAngle = maxSteeringAngle;
		this.highSpeed = highSpeed;
	}

	/// <summary>
	/// Copies all fields so the copy can be changed without affecting the source.
	/// </summary>
	public SteeringSettings(SteeringSettings copy) {
		frontWheelSteering = copy.frontWheelSteering;
		rearWheelSteering = copy.rearWheelSteering;
		steeringDamp = copy.steeringDamp;
		minSteeringAngle = copy.minSteeringAngle;
		maxSteeringAngle = copy.maxSteeringAngle;
		highSpeed = copy.highSpeed;
	}
}
