/*
 * Simulates one wheel as a downward raycast spring with friction, applying forces to the parent
 * Rigidbody and posing the wheel graphic. ControlledUpdate is public and has no caller here. Its
 * smoothing uses fixedDeltaTime, so each call counts as one physics step. Axle settings and drive
 * flags are fetched afresh from the parent VehicleSetup's currentSettings on every read, so a
 * change of active set takes effect at once. Slip estimates from one step feed the friction blend
 * of the next. The tractionActivated and suspensionActivated flags switch off parts of the force.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WheelControl : MonoBehaviour, SuspensionData {
	public WheelLocation wheelType = WheelLocation.front;
	public float brakePower = 3.0f;
	public float rotationSpeed = 0.0f;
	public float torque = 0.0f;
	public float wheelWidth = 0.0f;
	
	float wheelCircumference = 0.0f;
	/// <summary>
	/// Smoothed friction coefficients that chase the wanted values a little each step.
	/// </summary>
	float usedSideFriction = 0.0f;
	float usedForwardFriction = 0.0f;
	/// <summary>
	/// Slip estimates kept from the previous step; the friction blend uses their squares.
	/// </summary>
	float sideSlip = 0.0f;
	float forwardSlip = 0.0f;
	/// <summary>
	/// Change in normalised compression since the last step, positive when the spring extends.
	/// </summary>
	float compressionDiff = 0.0f;
	float previousCompression = 0.0f;
	
	Transform trans;	
	VehicleSetup vehicleSetup;
	VehicleSettings vehicleSettings;
	
	WheelSettings _settings;
	bool _braking;
	float _motorFeedback;
	float _wheelDelta;
	bool _grounded;
	bool _driven;
	float _slipping;
	Vector3 _contact = Vector3.zero;
	Vector3 _normal = Vector3.zero;

	public List<WheelTerrainEffect> terrainEffects;
	public bool activated = true;
	public bool tractionActivated = true;
	public bool suspensionActivated = true;
	public WheelWaterSplash waterSplashEffect;
	
	public float compressionDifference {
		get {
			return this.compressionDiff;
		}
	}
	
	float _currentGroundSpeed;	
	public WheelSettings settings {
		get {
			// Looks the axle settings up on every read, so a value given to the setter is replaced
			// on the next get.
			_settings = vehicleSetup.currentSettings.axleSettings.GetSettingsForAxle(wheelType);
			return _settings;
		}
		set {
			_settings = value;
		}
	}
	
	public bool braking {
		get {
			return _braking;
		}
		set {
			_braking = value;
		}
	}
	
	public WheelLocation location {
		get {
			return wheelType;
		}
	}
	
	public float motorFeedback {
		get {
			return _motorFeedback;
		}
	}
	
	public float compression {
		get {
			return _wheelDelta;
		}
		set {
			_wheelDelta = value;
		}
	}
	
	public bool grounded {
		get {
			return _grounded;
		}
	}
	
	public bool driven {
		get {
			// Recomputed from the engine settings on every read, so the setter has no lasting
			// effect.
			EngineSettings engineSettings = vehicleSetup.currentSettings.engineSettings;
			if(wheelType == WheelLocation.front) {
				_driven = engineSettings.frontWheelDrive;
			} else {
				_driven = engineSettings.rearWheelDrive;
			}
			return _driven;
		}
		set {
			_driven = value;
		}
	}
	
	public float slipping {
		get {
			return _slipping;
		}
	}
	
	public Vector3 contactPoint {
		get {
			return _contact;
		}
	}
	
	public Vector3 contactNormal {
		get {
			return _normal;
		}
	}
	
	public float currentGroundSpeed {
		get {
			return _currentGroundSpeed;
		}
	}

	Rigidbody parent;

	public Transform _graphic;
	Transform _rotator;

	public Transform graphic {
		get {
			return _graphic;
		}
		set {
			_graphic = value;
		}
	}

	public Transform rotator {
		get {
			return _rotator;
		}
		set {
			_rotator = value;
		}
	}

	public Transform counterRotationTransform;

	void Awake() {
		// The Rigidbody and VehicleSetup may sit on any ancestor.
		this.parent = Utils.GetComponentInParents<Rigidbody>(transform);

		vehicleSetup = Utils.GetComponentInParents<VehicleSetup>(transform);
		
		if(graphic == null) {
			graphic = transform.FindChild("Graphic");
		}
		
		// A "Rotator" child spins if present; otherwise the graphic itself spins.
		rotator = graphic.transform.FindChild("Rotator");
		
		if(rotator == null) {
			rotator = graphic;
		}

		trans = transform;
	}

	void Start() {
		MeshFilter mf = (MeshFilter)graphic.GetComponentInChildren(typeof(MeshFilter));
		Vector3 maxWorldSpace = new Vector3(mf.sharedMesh.bounds.extents.x,0.0f,0.0f);
		maxWorldSpace = graphic.transform.TransformPoint(maxWorldSpace);
		Vector3 center = graphic.transform.TransformPoint(Vector3.zero);
		wheelWidth = (maxWorldSpace-center).magnitude;
		wheelWidth = 0.2f;
	}

	/// <summary>
	/// The angle is used as the sideways component of the look direction: 0 faces straight ahead,
	/// 0.5 gives (0.5, 0, 0.5), which is 45 degrees, and 1 gives 90 degrees.
	/// </summary>
	public void Turn(float angle) {
	    trans.localRotation = Quaternion.LookRotation(new Vector3(angle,0,1f-Mathf.Abs(angle)));
	}
	
	/// <summary>
	/// Stored as the wheel's surface speed and compared with ground speed to get forwardMag.
	/// </summary>
	public void ApplyTorque(float tq) {
	    rotationSpeed = tq; 
	}

	Vector3 sideForce;
	public bool debug;

	public void ControlledUpdate() {
		Vector3 down = -trans.up;
		RaycastHit hit;

		// The ray starts 1 unit above the wheel and reaches 1 + suspensionRange + wheelRadius, so
		// contact is still found when the wheel origin dips below the surface. The three layers
		// are combined with OR into one mask.
		_grounded = Physics.Raycast(trans.position-down*(1.0f), down, out hit, 1.0f+settings.suspensionRange+settings.wheelRadius, Utils.GetLayer("Surface") | Utils.GetLayer("Road") | Utils.GetLayer("Offroad"));
		
		if(grounded) {
			Vector3 contactVelocity = parent.GetPointVelocity(hit.point);
			Vector3 localVelocity = trans.InverseTransformDirection(contactVelocity);
			
			Vector3 sideways = trans.TransformDirection(new Vector3(localVelocity.x,0,0));
			// Takes the local y velocity along the wheel's up axis, so suspensionDamping opposes
			// vertical motion.
			Vector3 forwards = trans.TransformDirection(new Vector3(0,localVelocity.y,0));
			
			float dst = hit.distance-1.0f;
			// Maps the distance below the wheel to compression: 1 at the origin and 0 at full
			// reach. With range 0.3, radius 0.4 and hit distance 1.35, dst is 0.35 and
			// filteredDistance is 0.5.
			float filteredDistance = 1.0f-(dst/(settings.suspensionRange+settings.wheelRadius));
			
			Vector3 suspensionForce = (-down)*filteredDistance*settings.suspensionForce;
			compressionDiff = previousCompression-filteredDistance;
			previousCompression = filteredDistance;
			
			Vector3 sidewaysDamping = sideways*-settings.sidewaysDamp;
			Vector3 suspensionDamping = forwards*-settings.suspensionDamp;
			
			float wantedSidewaysFriction = settings.sidewaysFriction;
			float wantedForwardFriction = settings.forwardFriction;
			
			// Difference between the contact's forward speed and the wheel's surface speed; it is
			// zero when the wheel rolls without slipping.
			float forwardMag = localVelocity.z-rotationSpeed;
			
			// Moves toward slip friction with the square of the slip, so a slip of 0.5 moves it
			// 25% of the way; compressionFrictionFactor 1 then scales it fully by compression.
			float wantedForwardFriction2 = Mathf.Lerp(wantedForwardFriction, settings.forwardSlipFriction, forwardSlip*forwardSlip);
			wantedForwardFriction2 = Mathf.Lerp(wantedForwardFriction2, wantedForwardFriction2*filteredDistance, settings.compressionFrictionFactor);
			
			// Closes the fraction fixedDeltaTime/frictionSmoothing of the gap each step, e.g.
			// 0.02/0.1 closes 20%.
			usedForwardFriction = Mathf.Lerp(usedForwardFriction, wantedForwardFriction2, Time.fixedDeltaTime/settings.frictionSmoothing);
			
			Vector3 forwardFrictionForce = (trans.TransformDirection(new Vector3(0,0,-forwardMag))*usedForwardFriction);
			// Blends a force-based and a velocity-based slip ratio by the stiffness factor.
			this.forwardSlip = Mathf.Lerp(forwardFrictionForce.magnitude/settings.forwardSlipForce, forwardMag/settings.forwardSlipVelocity, settings.forwardStiffnessFactor);
			
			float sidewaysMag = localVelocity.x;
			
			float wantedSidewaysFriction2 = Mathf.Lerp(wantedSidewaysFriction, settings.sidewaysSlipFriction, sideSlip*sideSlip);
			wantedSidewaysFriction2 = Mathf.Lerp(wantedSidewaysFriction2, wantedSidewaysFriction2*filteredDistance, settings.compressionFrictionFactor);
			
			usedSideFriction = Mathf.Lerp(usedSideFriction, wantedSidewaysFriction2, Time.fixedDeltaTime/settings.frictionSmoothing);
			sideForce = (trans.TransformDirection(new Vector3(-sidewaysMag,0,0))*usedSideFriction);
			this.sideSlip = Mathf.Lerp(sideForce.magnitude/settings.sidewaysSlipForce, sidewaysMag/settings.sidewaysSlipVelocity, settings.sidewaysStiffnessFactor);

			Vector3 groundSpeedVec = parent.velocity;
			groundSpeedVec.y = 0.0f;
			_currentGroundSpeed = groundSpeedVec.magnitude;
			// Downforce grows with horizontal speed.
			Vector3 gravityForce = (down*_currentGroundSpeed*settings.downForce);
			
			if(suspensionActivated) {
				parent.AddForceAtPosition(suspensionForce+suspensionDamping, hit.point, ForceMode.Force);
			}
			
			if(tractionActivated) {
				float slopeAngle = Vector3.Angle(Vector3.up, hit.normal);
				// Slopes steeper than 25 degrees scale forward grip by 25/angle, so 50 degrees
				// halves it.
				if(slopeAngle > 25f) {
					forwardFrictionForce *= 25f/slopeAngle;
				}
				
				Vector3 scaledTractionForce; 
				if(braking) {
					// Braking multiplies forward grip by brakePower and scales the side force by
					// brakeSteeringMultiplier.
					scaledTractionForce = (forwardFrictionForce*brakePower)+(sideForce*settings.brakeSteeringMultiplier)+sidewaysDamping+gravityForce;
				} else {
					scaledTractionForce = (forwardFrictionForce)+sideForce+sidewaysDamping+gravityForce;
				}
				
				parent.AddForceAtPosition(scaledTractionForce, hit.point, ForceMode.Force);
	
				// Driven wheels report drag back to the motor. Undriven wheels instead absorb the
				// speed difference into rotationSpeed, so they spin up to match the ground.
				if(driven) {
					this._motorFeedback = forwardMag*usedForwardFriction*Time.fixedDeltaTime;
				} else {
					this._motorFeedback = 0.0f;
					rotationSpeed += forwardMag;
				}
			}

			_contact = hit.point;
			_normal = hit.normal;
			_slipping = sideSlip;
			
			if(!settings.lockGraphics) { 	
				Vector3 preMove = graphic.position;
				// Puts the graphic at the contact minus the radius, clamped to zero so it never
				// rises above the wheel origin; compression is how far it moved this step.
				Vector3 newGraphicPosition = trans.position+(down*Mathf.Clamp(dst-settings.wheelRadius,0.0f,Mathf.Infinity));
				graphic.position = newGraphicPosition;
				this.compression = (graphic.position - preMove).magnitude;
			}
		} else {
			this._motorFeedback = 0.0f;
			Vector3 restingLocation = trans.position+(down*settings.suspensionRange);
			// In the air the graphic eases toward full suspension extension.
			graphic.position = Vector3.Lerp(graphic.position, restingLocation, Time.deltaTime*10f);
			compressionDiff = previousCompression;
			previousCompression = compressionDiff;
			_slipping = 0.0f;
		}
		
		UpdateWheelGraphic();
	}

	void UpdateWheelGraphic() {
		// Degrees per step are 360 * speed / circumference * dt; speed 10 with radius 0.5 gives a
		// circumference of about 3.14 and about 22.9 degrees at dt 0.02.
		wheelCircumference = settings.wheelRadius*Mathf.PI*2.0f;
		
		// A NaN speed skips the spin so it does not corrupt the rotator's rotation.
		if(!float.IsNaN(rotationSpeed)) {
			int sign = settings.invertGraphicRotation ? -1 : 1;
			float rotation = 360f*rotationSpeed/wheelCircumference*Time.fixedDeltaTime*sign;
			rotator.transform.Rotate(rotation, 0.0f, 0.0f);
		}
		
		if(counterRotationTransform != null) {
			float previousY = trans.localRotation.eulerAngles.y;
			// Cancels the wheel's steering yaw, so this transform keeps facing the car's forward
			// direction.
			counterRotationTransform.localRotation = Quaternion.Euler(new Vector3(0f, -previousY, 0f));
		}
	}
}
