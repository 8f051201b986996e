/*
 * Holds a car's tuning in two sets, one for player control and one for AI, and places the car on a
 * start marker. ConfigureAs is the entry point: it tags the object by control type, adjusts
 * sibling components, then picks a start location. Update republishes the active set in
 * currentSettings every frame, and WheelControl and VehicleControls read it from there. Editor
 * gizmo callbacks act as one-shot copy buttons for the inspector toggles and draw each wheel's
 * radius and suspension reach.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class VehicleSettings {
	public EngineSettings engineSettings = new EngineSettings();
	public EngineSettings boostSettings = new EngineSettings();
	public EngineSettings slowSettings = new EngineSettings();
	public EngineSettings bulletSettings = new EngineSettings();
	public SteeringSettings steeringSettings = new SteeringSettings();
	public AxleSettings axleSettings = new AxleSettings();

	public VehicleSettings() {}
	
	/// <summary>
	/// Stores the given references as they are, without copying them.
	/// </summary>
	public VehicleSettings(EngineSettings engineSettings, EngineSettings boostSettings, EngineSettings slowSettings, EngineSettings bulletSettings, SteeringSettings steeringSettings, AxleSettings axleSettings) {
		this.engineSettings = engineSettings;
		this.boostSettings = boostSettings;
		this.slowSettings = slowSettings;
		this.bulletSettings = bulletSettings;
		this.steeringSettings = steeringSettings;
		this.axleSettings = axleSettings;
	}

	/// <summary>
	/// Builds new instances of every group through their copy constructors, so edits to the copy do
	/// not change the source.
	/// </summary>
	public VehicleSettings(VehicleSettings copy) {
		this.engineSettings = new EngineSettings(copy.engineSettings);
		this.boostSettings = new EngineSettings(copy.boostSettings);
		this.slowSettings = new EngineSettings(copy.slowSettings);
		this.bulletSettings = new EngineSettings(copy.bulletSettings);
		this.steeringSettings = new SteeringSettings(copy.steeringSettings);
		this.axleSettings = new AxleSettings(copy.axleSettings);
	}
}

public class VehicleSetup : MonoBehaviour {

	public bool showDebug;
	public CarControlType controlType;
	public VehicleSettings playerSettings = new VehicleSettings();
	public VehicleSettings AISettings = new VehicleSettings();
	/// <summary>
	/// Null until the first Update assigns it.
	/// </summary>
	[HideInInspector]
	public VehicleSettings currentSettings;
	
	EngineSettings _engineSettings;
	WheelSettings _wheelSettings;
	SteeringSettings _steeringSettings;
	bool _initialized;
	bool _isOnPodium;
	List<WheelControl> frontWheels;
	List<WheelControl> rearWheels;

	public bool isOnPodium {
		get {
			return _isOnPodium;
		}
	}
	
	public bool initialized {
		get {
			return _initialized;
		}
	}

	/// <summary>
	/// Podium markers win when any exist, matched by the standings rank of this vehicle. Otherwise
	/// the player takes the arena marker if there is one, and other cars take a random non-arena
	/// marker. For markers A (podium, rank 1), B (arena) and C (no StartPosition), podiums is [A],
	/// appropriateLocations is [A, C] and arenaStart is B.
	/// </summary>
	void SetStartPosition() {
		GameObject arenaStart = null;
		GameObject[] startLocations = GameObject.FindGameObjectsWithTag("StartLocation");
		List<GameObject> appropriateLocations = new List<GameObject>();
		List<StartPosition> podiums = new List<StartPosition>();
		
		foreach(GameObject loc in startLocations) {
			StartPosition posComp = loc.GetComponent<StartPosition>();
			if(posComp != null && posComp.type == StartPositionType.podium) {
				podiums.Add(posComp);
			}
			
			if(posComp != null && posComp.type == StartPositionType.arena) {
				arenaStart = loc;
			} else {				
				appropriateLocations.Add(loc);
			}
		}
		
		GameObject pickLoc = null;
		
		if(podiums.Count > 0) {
			CarInterface info = GetComponent<CarInterface>();

			foreach(StartPosition pod in podiums) {
				// If several podiums share the rank, the last one in the loop wins.
				if(pod.rank == Levels.standings.GetRank(info.vehicleID)) {
					pickLoc = pod.gameObject;
				}
			}
			
			// Set whenever any podium exists, even if no rank matched.
			_isOnPodium = true;
			StartCoroutine("WaitAndFreeze");
		} 
		
		if(pickLoc == null) {
			if(gameObject.tag == "Player" && arenaStart != null) {
				pickLoc = arenaStart;
			} else if(appropriateLocations.Count > 0) {
				pickLoc = Utils.PickRandom(appropriateLocations);
			}
		}
		
		if(pickLoc != null) {
			// Destroy is deferred to the end of the frame, so the tag is cleared first to keep a
			// later car's tag search in the same frame from taking this marker.
			pickLoc.tag = "Untagged";
			transform.position = pickLoc.transform.position;
			transform.rotation = pickLoc.transform.rotation;
			Destroy(pickLoc);
		}

		// Set even when no marker was found and the car stayed where it was.
		_initialized = true;
	}

	IEnumerator WaitAndFreeze() {
		Rigidbody rb = GetComponent<Rigidbody>();
		// Only logs when the rigidbody is kinematic; the coroutine ends at once.
		if(rb.isKinematic) {
			Debug.Log("IsKinematic mofo!");
		}

		yield break;
	}
	
	public void ConfigureAs(CarControlType type) {
		controlType = type;
		
		switch(controlType) {
		case CarControlType.AI:
			gameObject.tag = "Racer";
			// AI cars use strict waypoint checks and lose the speed emitter; the player gets
			// lenient waypoint checks.
			GetComponent<RacePosition>().lenientWaypoints = false;
			GetComponent<CarEffects>().speedEmitter = null;
			break;
		case CarControlType.Player:
			gameObject.tag = "Player";
			GetComponent<RacePosition>().lenientWaypoints = true;
			break;
		}
		
		SetStartPosition();
		
		rigidbody.velocity = transform.forward*0.2f; // Dunno why, but some boosted cars get desperately stuck at the start of the race.
	}
	
	void Update() {
		// Reselected every frame, so a change of controlType takes effect on the next Update.
		currentSettings = ((controlType == CarControlType.Player) ? playerSettings : AISettings);
	}
		
	/// <summary>
	/// Wheels whose location is neither front nor rear end up in neither list.
	/// </summary>
	void GetWheels() {
		WheelControl[] wheels = GetComponentsInChildren<WheelControl>();
		frontWheels = new List<WheelControl>();
		rearWheels = new List<WheelControl>();
		foreach(WheelControl wheel in wheels) {
			if(wheel.location == WheelLocation.front) {
				frontWheels.Add(wheel);
			}
			if(wheel.location == WheelLocation.rear) {
				rearWheels.Add(wheel);
			}
		}
	}

	public bool copyEngineToAll;
	public bool copyPlayerToAI;
	public bool copyFrontToBack;
	
	/// <summary>
	/// Runs in the editor, so each toggle works as a button: it copies once and then clears itself.
	/// Copies are new instances, so later edits to the source do not change the copies.
	/// Front-to-back copying touches only the player set.
	/// </summary>
	void OnDrawGizmos() {
		if(copyEngineToAll) {
			playerSettings.boostSettings = new EngineSettings(playerSettings.engineSettings);
			playerSettings.slowSettings = new EngineSettings(playerSettings.engineSettings);
			playerSettings.bulletSettings = new EngineSettings(playerSettings.engineSettings);
			copyEngineToAll = false;
		}
		
		if(copyPlayerToAI) {
			AISettings = new VehicleSettings(playerSettings);
			copyPlayerToAI = false;
		}

		if(copyFrontToBack) {
			playerSettings.axleSettings.rearAxle = new WheelSettings(playerSettings.axleSettings.frontAxle);
			copyFrontToBack = false;
		}
	}
	
	void OnDrawGizmosSelected() {
		Rigidbody rb = GetComponentInChildren<Rigidbody>();
		if(!rb) {
			return;
		}
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, transform.position + rb.velocity);
		
		// Chooses the set by the same rule as Update, but directly, because currentSettings may
		// not yet be assigned in the editor.
		VehicleSettings current = (controlType == CarControlType.Player) ? playerSettings : AISettings;
		AxleSettings axleSettings = current.axleSettings;
		WheelSettings ws1 = axleSettings.frontAxle;
		WheelSettings ws2 = axleSettings.rearAxle;
		
		GetWheels();

		DrawWheelGizmos(frontWheels, ws1);
		DrawWheelGizmos(rearWheels, ws2);
	}
	
	/// <summary>
	/// Cyan shows the wheel circle, a radius line straight down and a 0.1 marker to the right,
	/// centred on the graphic when it has one. Red shows the suspension reach down from the wheel
	/// transform.
	/// </summary>
	void DrawWheelGizmos(List<WheelControl> wheels, WheelSettings wheelSettings) {
		foreach(WheelControl wheel in wheels) {
			float radius = wheelSettings.wheelRadius;
			Vector3 center = (wheel.graphic != null) ? wheel.graphic.transform.position : wheel.transform.position;
			Gizmos.color = Color.cyan;
			Gizmos.DrawLine(center, center+(transform.TransformDirection(Vector3.down)*(radius)));
			Gizmos.DrawLine(center, center+(transform.TransformDirection(Vector3.right)*(0.1f)));
			Gizmos.DrawWireSphere(center, radius);
			Gizmos.color = Color.red;
			Gizmos.DrawLine(wheel.transform.position, wheel.transform.position+(wheel.transform.TransformDirection(Vector3.down)*(wheelSettings.suspensionRange)));
		}
	}
}
